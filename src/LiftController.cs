using UnityEngine;

public class LiftController : MonoBehaviour {

    public bool active;//Флаг движения
    public float vel;//Скорость движения
    public bool activeCoin;//Флаг создания Coin
    public Transform coin;//Префаб для Coin
    private bool move;

    public bool direction = true;//Направление движение: true = вверх, false = вниз
    public int jointedLift = -1;//Присоединенное колесо

    void Update()
    {
        //Первое срабатывание
        if (active)
        {
            move = true;
            active = false;
            
            if (direction == false)//Опускание вниз
            {
                vel = -vel;
            }
        }
            
        if (move){
                transform.position = new Vector3(transform.position.x, transform.position.y + vel * Time.deltaTime, 0);
            }

        //Создание Coin
        if (activeCoin)
        {
            coin.gameObject.SetActive(true);
            activeCoin = false;
        }

        //Удаление уровня за пределами экрана
        if (Mathf.Abs(transform.position.y) > 15)
        {
            Destroy(transform.gameObject);
        }
    }
}
