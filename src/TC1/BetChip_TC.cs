/*
 * Betting chip button. Hovering enlarges it, and clicking makes its value the game's current chip.
 * A click first resets every chip in the game's selectedChip list by restoring its scale, clearing
 * its selected flag and stopping its child's tween. It then either moves the shared highlight onto
 * this chip or enlarges the chip, and starts its child swinging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameUtil;

namespace TC1
{
    public class BetChip_TC : HandCursorButton, IPointerEnterHandler, IPointerExitHandler
    {
        public int chips;

        /// <summary>
        /// Looked up on every access, so the chip must sit below a Game in the hierarchy.
        /// </summary>
        private Game gameS { get { return GetComponentInParent<Game>(); } }

        public bool selected { get; set; }
        void Start()
        {
            // The lambda reads the chips field when clicked, so later changes to chips are picked
            // up.
            GetComponent<Button>().onClick.AddListener(() => { SelectChip(chips); });
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Because the class re-declares the handler interface, the event system calls this hiding
        /// method, which keeps the base behaviour and then enlarges.
        /// </summary>
        public new void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public new void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Method called when button is clicked to select chip
        public void SelectChip(int chip)
        {

            AudioManager.Instance.PlayMusic(Music.CHIPS);
            foreach (GameObject b in gameS.selectedChip)
            {
                b.transform.localScale = new Vector3(1f, 1f, 1f);
                b.GetComponent<BetChip_TC>().selected = false;

                LeanTween.cancel(b.transform.GetChild(0).gameObject);
            }
            gameS.curChip = chip;
            if (gameS.ShowChipHighlight)
            {
                gameS.chipHighlight.gameObject.SetActive(true);
                gameS.chipHighlight.transform.localPosition = transform.localPosition;
            }
            else
            {
                gameS.chipHighlight.gameObject.SetActive(false);
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }


            selected = true;
            // Rotates the first child 360 degrees over 8 seconds, and pingPong makes it swing back
            // and forth.
            LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360f, 8f).setLoopType(LeanTweenType.pingPong);
        }
    }
}
