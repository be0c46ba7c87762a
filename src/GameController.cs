/*
 * Runs one round of a platform-hopping game: it spawns the chosen character and a row of
 * platforms, reads taps, moves the character between platforms, and ends the round when the
 * character leaves the view. Start fills the visible width with platforms named by index ("0",
 * "1", ...), and Update adds one more whenever the newest one's right edge comes on screen, so
 * GetLift and ActivateCurLift can find any platform by name. On a tap, Update checks whether the
 * next platform is within the height gate and starts either a jump or a fall. LateUpdate then
 * moves the character, collects coins and sets platforms moving. curLift of -1 marks the wait for
 * the first tap, and jump, fallingDown and dead choose which movement runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    /*
    ========================Testing================================
    */
    //Кол-во стартовых GG
    public int numOfGG;
    /// <summary>
    /// Replaced in Start by a copy of the ggArray entry picked by the stored CharacterID; the
    /// camera follows this copy.
    /// </summary>
    public Transform gg;
    public Transform startTransform;



    //Variables
    public static int numOfLift = 0; //Кол-во уровней платформ
    /// <summary>
    /// GenNewLift reads liftArray[numOfLift] directly, and Start resets numOfLift to 0 because a
    /// static value outlives a scene reload.
    /// </summary>
    private Transform liftPrefab;
    public Transform firstLift;
    /// <summary>
    /// x plus distBtwLifts is the horizontal step between platforms; y sets the jump gate, the
    /// minimum early height gap and the death margin.
    /// </summary>
    public Vector2 liftSize;
    public float distBtwLifts;
    /// <summary>
    /// Each successful jump adds liftVelAccel / liftVel, so the gain shrinks as speed grows: with
    /// accel 1, speed 2 becomes 2.5, then 2.9.
    /// </summary>
    public float liftVel; // Скорость  платформы в данный момент
    public float liftVelAccel = 1.0f;//ускорение при прыжке
    public float maxLiftVel; // Максимальная скорость платформы
    /// <summary>
    /// Only coin pickups raise it (UpdateScore(1) on a coin), and it is added to the stored coin
    /// total on death.
    /// </summary>
    public int score; //Общее количество прыжков
    public Text scoreText;
    public Camera camera;
    private float rightSide;//Край правого экрана
    private float screenHeight;//Высота экрана
    /// <summary>
    /// -1 until the first tap; Jump increments it, so it is the name of the platform being landed
    /// on or ridden.
    /// </summary>
    private int curLift;//Номер текущей платформы
    /// <summary>
    /// Always equals the name of the newest platform, because GenNewLift(n) names its result n + 1.
    /// </summary>
    private int lastLift;//Номер последней платформы на сцене
    private Transform lastLiftTransform;//TRANSFORM последней платформы на сцене
    private Transform curLiftTransform;// TRANSFORM текущей платформы
    private Transform nextLiftTransform;//TRANSFORM следующей платформы
    private Vector3 previousLiftPos;
    /// <summary>
    /// Seconds since the current jump began; Jump resets it to 0.
    /// </summary>
    private float t;//время

    /// <summary>
    /// A jump succeeds when the height gap is under liftSize.y * gateSize: with y 1 and 0.75, a gap
    /// of 0.6 jumps and 0.8 falls.
    /// </summary>
    public float gateSize = 0.75f; //радиус платформы, при попадании 
    public float gravity = 9.0f;
    /// <summary>
    /// Applied once per frame, not per second: at 0.9, ten frames leave about 0.35 of the starting
    /// horizontal fall speed.
    /// </summary>
    public float ggVelXDrag = 0.9f;//потеря скорости в прыжке
    /// <summary>
    /// Its y is subtracted from the position, so a negative y lifts the character and gravity turns
    /// the motion downward.
    /// </summary>
    private Vector2 ggVel = Vector2.zero;

    //Флаги необходимости
    private bool jump;//Прыжок 
    private bool fallingDown;//Падение
    private bool dead;//Смерть (Улетел за пределы Camera.main);

    //Служебные графические элементы
    public GameObject RestartUI;
    /// <summary>
    /// Counts only after the first tap.
    /// </summary>
    private float gameTime;
    public GameObject PauseUI;
    /// <summary>
    /// Until gameTime passes this, GetY forces height gaps and GenNewLift never joins platforms.
    /// </summary>
    public float timeWithoutDifficultShit;//время, где происходит:

    //Аудио
    public AudioSource jumpS;
    public AudioSource coinS;
    public AudioSource fail;
    public AudioSource ost;
    //Анимации
    public string curAnimation = "Idle";//Какая анимация сейчас играет в текущаю секунду
    public Transform[] ggArray = new Transform[4];//Массив GG
    public Transform[] liftArray = new Transform[4];
    public float timeOfJump = 0.3f;//Время прыжка
    /// <summary>
    /// UpdateScore raises it by 0.005 per call, capped at 0.75.
    /// </summary>
    public float chanceOfCoin = 0.15f;//Шанс появления коина

    //Стейты приложения
    private bool loadAd;
    /// <summary>
    /// Set by a tap in Update and cleared when that tap is consumed.
    /// </summary>
    private bool click;
    private bool fallsound = true; //Проигрывается ли звук падения
    public Transform scoreObj;//Объект Очков

    void Awake()
    {
        // Range with ints excludes the top value, so 1..6 is drawn and 2 of the 6 values (a
        // one-in-three chance) request an ad for this round.
        int ad = UnityEngine.Random.Range(1, 7);
        if (ad <= 2)
        {
            loadAd = true;
            camera.GetComponent<GoogleMobileAdsDemoScript2>().RequestInterstitial();
        }
    }
    void Start()
    {

        numOfGG = PlayerPrefs.GetInt("CharacterID");
        ost.Play();
        numOfLift = 0;
        
        gg = Instantiate(ggArray[numOfGG], startTransform.position,
            startTransform.rotation);
        
        CameraFollowing.target = gg;
        gg.gameObject.name = "GG";
        // Start and GenNewLift both read the prefab at index numOfLift.
        liftPrefab = liftArray[numOfLift];

        // The scene placeholder is swapped for a prefab copy named "0" so that GetLift(0) finds
        // it.
        Transform lift = Instantiate(liftPrefab, firstLift.position,
            firstLift.rotation);

        Destroy(firstLift.gameObject);
        firstLift = lift;
        firstLift.name = "0";

        rightSide = GetRightSide(camera);

        // World y of the top edge of the view; it feeds the GetY amplitude and the death bound.
        screenHeight = camera.ScreenToWorldPoint(new Vector3(0, camera.pixelHeight, 0)).y;

        UpdateScore(0);

        lastLiftTransform = firstLift;

        // Number of platforms that fit up to the right edge: with rightSide 10, first x 0, gap 1
        // and width 2, floor(9 / 3) + 1 = 4, named 1..4.
        int repeatCount = Mathf.FloorToInt((rightSide - firstLift.position.x - distBtwLifts) / (liftSize.x + distBtwLifts)) + 1;
        for (int i = 0; i < repeatCount; i++)
        {
            lastLiftTransform = GenNewLift(i, lastLiftTransform);
        }
        lastLift = repeatCount;
        curLift = -1;
    }

    void Update()
    {
        // Taps are ignored while paused, and so are taps in the top 15% of the screen.
        if (Time.timeScale == 1 && Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.y < 0.85F * Camera.main.pixelHeight)
            {
                click = true;
            }
        }
        // PauseGame resumes by setting 0.5, and here that becomes 1 on the next frame.
        if (Time.timeScale == 0.5F)
        {
            Time.timeScale = 1;
        }
        
        // On the first tap, curLiftTransform is briefly the character itself, so Jump records its
        // start position; Jump then makes curLift 0, and the target becomes platform "0".
        if (curLift == -1)
        {
                if (click)
                {
                    curLiftTransform = gg;
                    Jump();
                    curLiftTransform = firstLift;
                    click = false;
                }
        }
        else
        {
            gameTime += Time.deltaTime;

            if (!dead)
            {

                rightSide = GetRightSide(camera); //обновление правой точки экрана
                
                //ГЕНЕРАЦИЯ НОВЫХ ПЛАТФОРМ
                        if (lastLiftTransform.position.x + distBtwLifts < rightSide)
                        {
                            lastLiftTransform = GenNewLift(lastLift, lastLiftTransform);
                            lastLift += 1;
                        }

                //ПРОВЕРКА НАЖАТИЯ И УРОВЕНЬ ПЛАТФОРМЫ СЛЕДУЮЩЕЙ В ПРОТИВНОМ СЛУЧАЕ ПАДЕНИЯ (При условии, что gg не в прыжке и не падает)
                if (!fallingDown && !jump && click)
                {
                    click = false;
                    nextLiftTransform = GetLift(curLift + 1);
                    
                    // The platform being left doubles its speed whether the jump succeeds or not.
                    AccelleratePreviousLift(curLiftTransform);
                    if (Mathf.Abs(curLiftTransform.position.y - nextLiftTransform.position.y) < liftSize.y * gateSize)
                    {
                        liftVel += liftVelAccel / liftVel;
                        liftVel = Mathf.Min(liftVel, maxLiftVel);
                        Jump();
                        curLiftTransform = nextLiftTransform;
                    }
                    else
                    {
                        fallingDown = true;
                        // The horizontal speed covers one platform step in timeOfJump before drag;
                        // the y of -7 starts the character rising.
                        ggVel = new Vector2((liftSize.x + distBtwLifts) / timeOfJump, -7);
                    }
                }

                // Abs catches leaving through the top or the bottom: with screenHeight 5 and lift
                // height 1, death comes past |y| > 6.
                if (Mathf.Abs(gg.position.y) > screenHeight + liftSize.y)
                {
                    dead = true;
                    PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") + score);
                    RestartUI.SetActive(true);
                    scoreObj.gameObject.GetComponent<Animator>().SetBool("Restart", true);
                    // GameObject.Find only sees active objects, so this hides the pause button
                    // while it is still shown.
                    GameObject.Find("btnPause").SetActive(false);
                    
                    if (loadAd)
                    {
                        camera.GetComponent<GoogleMobileAdsDemoScript2>().ShowInterstitial();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs after Update, so a jump or fall started this frame moves in the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (curLift != -1 && !dead)
        {
            if (jump)
            {
                curAnimation = "Jump";
                gg.FindChild("SantaRig").gameObject.GetComponent<Animator>().SetBool("Jump", true);
                // The target platform may be moving, so the arc tracks its current position, and
                // the clamped factor pins the character to it at the end.
                gg.position = Vector3.Lerp(previousLiftPos, curLiftTransform.position, Mathf.Min(1, t / timeOfJump));//Движение gg от старой платформы к новой за timeOfJump секунд
                t += Time.deltaTime; //Прибавение к счетчику прошлым временем
                if (t >= timeOfJump) //Остановка прыжка gg после timeOfJump секунд
                {
                    jump = false;
                    //Собирает coin или нет
                    if (GetLift(curLift).transform.FindChild("Coin").gameObject.activeSelf == true)
                    {
                        coinS.Play();
                        UpdateScore(1);
                        GetLift(curLift).transform.FindChild("Coin").gameObject.SetActive(false);
                    }

                    //Активация движения следующей платформы или платформы с которой он ее просил
                    if (GetLift(curLift).gameObject.GetComponent<LiftController>().jointedLift != -1 &&
                        GetLift(curLift).gameObject.GetComponent<LiftController>().jointedLift < curLift)
                    {
                        GetLift(curLift).gameObject.GetComponent<LiftController>().vel *= 1.3f;
                    }
                    else
                    {
                        ActivateCurLift(curLift);
                    }
                    gg.FindChild("SantaRig").gameObject.GetComponent<Animator>().SetBool("Jump", false);
                    curAnimation = "EndOfJump";
                }
            }
            else if (fallingDown)
            {
                // The fail sound plays only once per round.
                if (fallsound == true)
                {
                    fail.Play();
                    fallsound = false;
                }
                curAnimation = "FallingDown";
                gg.FindChild("SantaRig").gameObject.GetComponent<Animator>().SetBool("Jump", true);
                gg.position = new Vector3(gg.position.x + ggVel.x * Time.deltaTime,
                    gg.position.y - ggVel.y * Time.deltaTime, gg.position.z);

                ggVel = new Vector2(ggVel.x * ggVelXDrag,
                    ggVel.y + gravity * Time.deltaTime);
            }
            else // gg следует за платформой, с которой несомо
            {
                // While idle, the character is glued to the platform it stands on.
                gg.position = curLiftTransform.position;
                curAnimation = "Idle";
            }
        }
    }

    ///////////////////////////////////////////////////
    ///
    ///    Custom functions
    ///

    void Jump()
    {
        // Callers must set curLiftTransform to the departure point before the call and to the
        // target after it.
        curLift++;
        previousLiftPos = curLiftTransform.position;
        jump = true;
        t = 0;
        jumpS.Play();

    }
    
    /// <summary>
    /// World x of the bottom-right screen corner.
    /// </summary>
    float GetRightSide(Camera camera)
    {
        //Коорданата правого угла экрана
        return camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, 0, 0)).x;
    }

    //Рандомная генерация высоты
    float GetY(float ampl, float curLiftY, int type)
    {
            // Type 0 draws uniformly in [-ampl, ampl]; in the early phase it redraws until the gap
            // to curLiftY is at least liftSize.y, outside the gate when gateSize is below 1.
            float y = UnityEngine.Random.Range(-1f, 1f) * ampl;
            if (gameTime < timeWithoutDifficultShit)
            {
                while (Mathf.Abs(curLiftY - y) < liftSize.y)
                {
                    y = UnityEngine.Random.Range(-1f, 1f) * ampl;
                }
            }
            else if (type == 1)
            {
                // Type 1 places y 30–100% of the way from curLiftY toward ampl, less half a lift
                // height: with ampl 5, curLiftY 0 and height 1, the result is 1.35..4.5.
                y = UnityEngine.Random.Range(0.3f, 1f) * (ampl - curLiftY - Mathf.Sign(ampl) * liftSize.y / 2) + curLiftY;
            }
            return y;
    }

    //Генерация новых платформ
    Transform GenNewLift (int lastLift, Transform lastLiftTransform)
    {
        Transform lift;
        // The parameter lastLift is the previous platform's name and hides the field of the same
        // name.
        if (lastLiftTransform.gameObject.GetComponent<LiftController>().jointedLift == -1) // Если предыдущая ни к чему не привязана
        {
            //Создание новой платформы
            lift = Instantiate(liftArray[numOfLift], new Vector3(lastLiftTransform.position.x +
                    liftSize.x + distBtwLifts, GetY(screenHeight - liftSize.y, lastLiftTransform.position.y,0),0),
                lastLiftTransform.rotation);
            
            //Решение о привязке
            if (gameTime > timeWithoutDifficultShit && UnityEngine.Random.Range(0f, 1f) < 0.15F)
            {
                // With 15% odds after the early phase, the previous and new platforms point at
                // each other; the pair then moves together in ActivateCurLift.
                lastLiftTransform.gameObject.GetComponent<LiftController>().jointedLift = lastLift + 1;//Присвоение привязанной платформы предыдущей
                lift.gameObject.GetComponent<LiftController>().jointedLift = lastLift;
            }
        }

        else //Если же была привязана
        {
                // After a joined pair, the new platform starts from the pair's midpoint and sits
                // on the side where the partner lies, and it is never joined itself.
                lift = Instantiate(liftArray[numOfLift], new Vector3(lastLiftTransform.position.x + liftSize.x +
            distBtwLifts, GetY(Mathf.Sign(GetLift(lastLift - 1).position.y - lastLiftTransform.position.y) *
            screenHeight, (lastLiftTransform.position.y + GetLift(lastLift - 1).position.y) / 2f,1), 0),
            lastLiftTransform.rotation);
        }
        lift.gameObject.name = (lastLift + 1).ToString();

        //Индикация на генерацию Coin на платформе
        if (UnityEngine.Random.Range(0f, 1f) < chanceOfCoin)
        {
            lift.gameObject.GetComponent<LiftController>().activeCoin = true; //Сообщение платформе, чтобы она создавала coin  
        }

        //Индикация на генерацию снега на платформе
        if (UnityEngine.Random.Range(0f, 1f) < 0.25F)
        {
            // The int Range picks one of the first three Snow children.
            lift.FindChild("Snow").GetChild(UnityEngine.Random.Range(0, 3)).gameObject.SetActive(true);
        }

        return lift.transform;
    }

    Transform GetLift(int num)
    {//Выдает платформу по ее num
        // Names are unique indexes, but Find only sees active objects, and LiftController destroys
        // a platform once |y| exceeds 15.
        return GameObject.Find(num.ToString()).transform;
    }

    /// <summary>
    /// On first activation, speed is set to liftVel, and the platform heads down if the next one is
    /// lower (LiftController flips the sign). A joined platform's speed is divided by 1.3, and if
    /// its partner comes after it, the partner is activated too; the partner's link points back, so
    /// the recursion stops there.
    /// </summary>
    void ActivateCurLift(int num)//Активация движения платфоры
    {
        GameObject lift = GameObject.Find(num.ToString());
        LiftController li = lift.GetComponent<LiftController>();
        if (li.vel == 0) // Если не активирован, то активируется
        {
            li.active = true;
            li.vel = liftVel; //Присваивание скорости платформе
            if (GetLift(num + 1).position.y < lift.transform.position.y)
            {
                li.direction = false; //Опускание вниз
            }
        }
        if (li.jointedLift != -1)
        { //Если платформа привязана, её скорость уменьшается, и привязанная следующая тоже активируется
            li.vel /= 1.3f;
            if (num < li.jointedLift)
            {
                ActivateCurLift(num + 1);
            }

        }
    }

    void AccelleratePreviousLift(Transform previousLift)
    {
        previousLift.gameObject.GetComponent<LiftController>().vel *= 2f;
    }

    
    void UpdateScore(int num)
    {
        // Start calls this with 0 only to show the text, and that call still raises chanceOfCoin.
        score += num;
        scoreText.text = score.ToString();
        chanceOfCoin = Mathf.Clamp(chanceOfCoin + 0.005f, 0f, 0.75f);
    }

    public void PauseGame()
    {
        // Toggles the pause: 1 becomes 0, and 0 becomes 0.5, which Update turns into 1.
        Time.timeScale = 0.5f - (Time.timeScale / 2);
    }
}
