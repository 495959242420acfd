/*
 * Moves a spawned star toward its target each frame by a speed × deltaTime share of the gap.
 * Within 15 units it plays a sound, adds Config.RATE_STARS to GameMenu's balance, saves it and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageStars : MonoBehaviour
{
    public GameObject target;
    [SerializeField] private float speed;

    private void Update()
    {
        transform.SetParent(target.transform);

        transform.position = Vector3.Lerp(transform.position, target.transform.position, speed * Time.deltaTime);
        if ((transform.position - target.transform.position).magnitude < 15f)
        {
            AudioManager.Instance.Play(Config.SOUND_GET_STAR);
            GameMenu.Instance.stars = GameMenu.Instance.stars + Config.RATE_STARS;
            GameMenu.Instance.textStars.text = GameMenu.Instance.stars.ToString();

            PlayerPrefs.SetInt(Config.KEY_STARS, GameMenu.Instance.stars);

            Destroy(gameObject);
        }
    }
}
