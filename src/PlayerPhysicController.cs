using UnityEngine;

/// <summary>
/// The player car's lives: each hit takes one, and the last one takes the car.
/// </summary>
public class PlayerPhysicController : MonoBehaviour
{
    public int life;

    public void Hit()
    {
        life--;
        GamePlayHandler.Instance.UpdateUILife();
        if (life <= 0)
        {
            GameManager.Instance.isDie = true;
            GamePlayHandler.Instance.tempPlayer.SetActive(false);
        }
    }
}
