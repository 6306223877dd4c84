/*
 * Animates a wheel's center piece, a power-spin badge image and the Result text of the ancestor
 * GameDC, and owns a coin particle effect. Awake spawns the particle system under centerWheel and
 * plays the idle clip. StartCenterWheelRotation clears firstRun; after that, ShowPowerModeOnReset
 * restarts pulsing loops only when the last ShowPowerModeOnSpin call recorded power mode. Most
 * methods cancel LeanTween tweens on the badge and Result before starting new ones, so a looping
 * tween from an earlier phase does not compete with the next. Whether the badge shows follows
 * GameController.Instance.playerBonus.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
    public class WheelDC : MonoBehaviour
    {
        /// <summary>
        /// Reference to the transform that contain the lucky numbers text.
        /// </summary>
        public GameObject centerWheel;

        /// <summary>
        /// Indexed in ShowPowerModeOnSpin; index 0 also serves as the sprite when power mode is
        /// off.
        /// </summary>
        public Sprite[] powerValSprite;
        public Image powerSpinImg;

        /// <summary>
        /// Prefab for coinfly.
        /// </summary>
        public GameObject coinPSPrefab;

        /// <summary>
        /// True from Awake until the first StartCenterWheelRotation; while it is true,
        /// ShowPowerModeOnReset only replays the idle clip.
        /// </summary>
        public bool firstRun;
        /// <summary>
        /// Mode stored by ShowPowerModeOnSpin and read by ShowPowerModeOnReset to choose whether to
        /// start the pulsing loops.
        /// </summary>
        bool previousPowerSpin;
        int previousPowerValue;
        /// <summary>
        /// Looked up on every access with GetComponentInParent, which searches this object and its
        /// ancestors; nothing is cached.
        /// </summary>
        GameDC gameS
        {
            get
            {
                return GetComponentInParent<GameDC>();
            }
        }

        public ParticleSystem coinPS { get; set; }

        private void Awake()
        {
            firstRun = true;

            Animator anim = centerWheel.GetComponent<Animator>();

            // Spawned unparented, then attached to centerWheel at its origin at 0.66 scale, and
            // kept inactive until ThrowCoins.
            coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
            coinPS.gameObject.SetActive(false);
            coinPS.transform.SetParent(centerWheel.transform);
            coinPS.transform.localPosition = new Vector3(0, 0, 0);
            coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

            anim.Play("DoubleChance");
        }

        public void StartCenterWheelRotation(string clip)
        {
            firstRun = false;
            centerWheel.SetActive(true);
            Animator anim = centerWheel.GetComponent<Animator>();
            anim.CrossFade(clip, 0.0f);
        }

        public void StopCenterWheelRotation(string clip)
        {
            Animator anim = centerWheel.GetComponent<Animator>();
            anim.CrossFade(clip, 0.0f);
        }

        public void Reset()
        {
        }

        public void CancelTweens()
        {
            powerSpinImg.gameObject.SetActive(false);
            gameS.Result.text = string.Empty;
            // Takes the first child of centerWheel as the lucky-number image; its tweens are
            // cancelled before the 0.3 s fade to transparent, so a running loop cannot override
            // the fade.
            Image luckyNo = centerWheel.transform.GetChild(0).GetComponent<Image>();
            LeanTween.cancel(luckyNo.GetComponent<RectTransform>());
            LeanTween.alpha(luckyNo.GetComponent<RectTransform>(), 0f, 0.3f);
        }

        public void ThrowCoins()
        {
            // The object is activated before Play because an inactive particle system does not
            // emit.
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
        }

        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
        }

        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {
            // Stops the pulsing loops started in ShowPowerModeOnReset and leaves the badge fully
            // opaque.
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
            LeanTween.cancel(gameS.Result.gameObject);

            if (GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }
            gameS.Result.gameObject.SetActive(true);
            powerSpinImg.color = new Color32(255, 255, 255, 255);
        }

        public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
        {
            coinPS.gameObject.SetActive(false);
            if (!firstRun)
            {
                if (previousPowerSpin)
                {
                    powerSpinImg.transform.localScale = new Vector3(1f, 1f, 1f);
                    powerSpinImg.transform.localPosition = new Vector3(0, 0f, 0f);

                    Animator anim = centerWheel.GetComponent<Animator>();
                    anim.Play("centreWheelAnim");
                    // Alpha starts at 0, so the alpha ping-pong below fades the badge in and out
                    // starting from invisible.
                    powerSpinImg.color = new Color32(255, 255, 255, 0);
                    LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                    LeanTween.cancel(gameS.Result.gameObject);
                    // A loop count of int.MaxValue keeps both ping-pongs running until another
                    // method cancels them.
                    LeanTween.scale(gameS.Result.gameObject, new Vector3(0f, 0f, 0f), 1.0f).setLoopPingPong(int.MaxValue);
                    LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1f, 1.0f).setLoopPingPong(int.MaxValue);
                }
            }
            else
            {
                Animator anim = centerWheel.GetComponent<Animator>();
                anim.Play("DoubleChance");
            }
        }

        public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            previousPowerSpin = powerSpinMode;
            previousPowerValue = powerSpinValue;
            // Cancelling first keeps any reset loop from fighting the 0.1 s tweens started below.
            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.gameObject.SetActive(false);
            powerSpinImg.color = new Color32(255, 255, 255, 255);
            LeanTween.cancel(gameS.Result.gameObject);
            gameS.Result.transform.localScale = new Vector3(1f, 1f, 1f);
            if (GameController.Instance.playerBonus)
            {
                // With the bonus badge shown, Result sits 15 units higher.
                gameS.Result.transform.localPosition = new Vector3(0f, 15f, 0f);
            }
            else
            {
                gameS.Result.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

            if (powerSpinMode)
            {
                // A value of 3 selects index 2; both 0 and 1 select index 0, the same sprite used
                // when power mode is off.
                powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? powerSpinValue : powerSpinValue - 1];
            }
            else
            {
                powerSpinImg.sprite = powerValSprite[0];
            }
            // These 0.1 s tweens return the badge to full scale, local y 0 and full alpha, undoing
            // ScalePowerModeOnSpin's 0.6 scale and -30 offset.
            LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
            LeanTween.moveLocalY(powerSpinImg.gameObject, 0f, 0.1f);
            LeanTween.alpha(powerSpinImg.gameObject, 1f, 0.1f);
            if (GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }
        }


        public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.color = new Color(255, 255, 255, 255);
            LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.6f, 0.6f, 0.65f), 0.3f);
            // When the 0.3 s move finishes, any tweens still on the badge's RectTransform are
            // cancelled.
            LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0f, -30f, 0f), 0.3f)
            .setOnComplete(() =>
            {

                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
            })
                ;
        }

        private void OnDestroy()
        {
            Debug.Log("wheel ps destroyed");
            // Destroys the particle system spawned in Awake; the null check covers the case where
            // it is already gone.
            if (coinPS != null)
            {
                Destroy(coinPS.gameObject);
            }
        }
    }
}
