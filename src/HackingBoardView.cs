/*
 * Drives the on-screen board for the hacking puzzle. Awake replaces each placeholder in the
 * Buttons grid and in the Example1, Example2 and UserSequence rows with a copy of
 * userButtonPrefab. It routes grid taps to buttonTapped and sorts the top-row buttons and images
 * left to right. SetupPieces must follow Awake: it shows the logic's options on the grid and
 * writes the sequence twice into the top images, leaving the slots after that for SetSelection.
 * The other methods look up a grid button by its symbol to position or animate it, and in dojo
 * mode Update mirrors the overlay timer's fill.
 */
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;
using UnityEngine.UI;

public class HackingBoardView : MonoBehaviour {
	public HackingTileManifest 	tileSprites;
    protected Button[] _buttons;
    protected Image[]  _buttonImages;
    protected Button[] _topSequence;
	protected Image[]  _topSequenceImages;

    /// <summary>
    /// Symbol shown on each grid button, sharing its index with _buttons and _buttonImages; filled
    /// by SetupPieces.
    /// </summary>
    protected HackingLogic.Symbol[] _buttonIndexToSymbol;
    /// <summary>
    /// Length of the current sequence; two copies of it precede the user's slots in
    /// _topSequenceImages.
    /// </summary>
    protected int _sequenceLength;

    public Image timerFill;
    public Image mainTimerFill;

	public GameObject userButtonPrefab;
	public bool allowClicks = true;
    public HackingBoardView() {
        this.buttonTapped = new Signal<HackingLogic.Symbol>(null);
    }

	/// <summary>
	/// Emits the symbol of each grid tap accepted while allowClicks is true.
	/// </summary>
	public Signal<HackingLogic.Symbol> buttonTapped { get; private set; }

	void Awake() {
        var boards = this.transform.Find("HackingUIPanel");
		var buttonGrid = boards.Find("Buttons");
		var numButtons = buttonGrid.childCount;

		this._buttons         = new Button[numButtons];
        this._buttonImages    = new Image[numButtons];
		this._buttonIndexToSymbol = new HackingLogic.Symbol[numButtons];

        //For every button, get the image onto which the symbol gets drawn,
        //and set the listener on the button for when it is pressed
        var realButtonCounter = numButtons;
		// Counts down from numButtons - 1 to 0. GetChild still reaches the placeholders because
		// Object.Destroy takes effect at the end of the frame and the copies are appended after
		// them.
		while (realButtonCounter-- > 0) {
			var button = ReplacePlaceholderButton(buttonGrid.GetChild(realButtonCounter).gameObject);
            
            var rectTransform = button.GetComponent<RectTransform>();
            var realButton = button.GetComponent<Button>();
            this._buttons[realButtonCounter] = realButton;

            var child = rectTransform.FindChild("Shape");
            this._buttonImages[realButtonCounter] = child.GetComponent<Image>();

			// The local copy gives each listener its own index; capturing realButtonCounter would
			// leave every listener with its final value of -1.
			var index = realButtonCounter;
			realButton.onClick.AddListener(delegate{ this.ButtonTap(index); });
		}

        //For the top three rows of symbols, get the button so that the animation can get played
        //Store the button, so that the image can be determined
        var listTopSequenceImages = new List<Image>();
        var listTopSequence       = new List<Button>();

		var sequence = boards.Find("Sequence");
		var rows = new string[]{ "Example1", "Example2", "UserSequence" };
		for (int i = 0; i < rows.Length; ++i) {
			var row = sequence.Find(rows[i]);
			var count = row.childCount;
		
            for (int child = 0; child < count; ++child) {
                var button = ReplacePlaceholderButton(row.GetChild(child).gameObject);
				var image  = button.transform.FindChild("Shape").GetComponent<Image>();

				// Top images start transparent and their BG child is removed; SetupPieces makes
				// the used ones opaque.
				image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
				var bg  = button.transform.FindChild("BG");
				GameObject.Destroy(bg.gameObject);

                listTopSequence.Add(button.GetComponent<Button>());
				listTopSequenceImages.Add(image);
            }
		}

        // Sorting by world x aligns buttons and images by index. SetupPieces and SetSelection
        // expect Example1, Example2 and UserSequence to lie left to right in that order.
        listTopSequence.Sort(delegate(Button a, Button b) {
            if (a.transform.position.x < b.transform.position.x) {
                return -1;
            }else if (a.transform.position.x > b.transform.position.x) {
                return 1;
            }

            return 0;
        });

        listTopSequenceImages.Sort(delegate(Image a, Image b) {
            if (a.transform.position.x < b.transform.position.x) {
                return -1;
            }else if (a.transform.position.x > b.transform.position.x) {
                return 1;
            }

            return 0;
        });

		this._topSequence = listTopSequence.ToArray();
		this._topSequenceImages = listTopSequenceImages.ToArray();

		// Replaces any inspector value with the Image under Timer in the first child.
		this.timerFill = this.transform.GetChild(0).FindChild("Timer").GetChild(0).GetComponent<Image>();

		// Outside dojo the timer shows full. In dojo the fill source comes from the overlay's dojo
		// timer and is copied each frame in Update.
		if (!GlobalSystems.Get<DojoSystem>(true).isDojo._){
			timerFill.fillAmount = 1;
		} else {
			mainTimerFill = GameObject.Find("CanvasOverlay").transform.FindChild("TimerTextDojoPrefab(Clone)").FindChild("Fill").GetComponent<Image>();
		}
	}

	/// <summary>
	/// Clones userButtonPrefab into the placeholder's parent and copies its scale, anchors,
	/// anchored position and size before destroying the placeholder. Position is set after
	/// SetParent so the copy lands where the placeholder was.
	/// </summary>
	GameObject ReplacePlaceholderButton(GameObject original){
		var originalRect = original.GetComponent<RectTransform>();
		
		var newButton = GameObject.Instantiate(userButtonPrefab);
		var rectNew = newButton.GetComponent<RectTransform>();
		rectNew.SetParent(originalRect.parent);
		rectNew.localScale = originalRect.localScale;
		rectNew.anchoredPosition = originalRect.anchoredPosition;
		
		rectNew.anchorMin = originalRect.anchorMin;
		rectNew.anchorMax = originalRect.anchorMax;
		rectNew.sizeDelta = originalRect.sizeDelta;
		
		GameObject.Destroy(originalRect.gameObject);

		return newButton;
	}


	// Update is called once per frame
	void Update () {
		// mainTimerFill is only looked up in dojo mode, in Awake.
		if (GlobalSystems.Get<DojoSystem>(true).isDojo._ && mainTimerFill != null) { 
			timerFill.fillAmount = mainTimerFill.fillAmount;
		}
	}

	/// <summary>
	/// Plays SlideOut when an enabled Animator exists; otherwise deactivates the object at once.
	/// </summary>
	public void HideBoard(){
		Animator anim = GetComponent<Animator>();
		if (anim != null && anim.enabled){
			GetComponent<Animator>().Play("SlideOut");
		} else {
			gameObject.SetActive(false);
		}
	}
    public void SetupPieces(HackingLogic logic) {
        this._sequenceLength = logic.sequence.Count;

        //Setup buttons
		for (int i = 0; i < logic.symbolOptions.Count; ++i) {
			// Assumes no more options than grid buttons; any extra grid buttons keep their
			// previous sprite and symbol.
			this._buttonImages[i].sprite = this.tileSprites.GetSprite(logic.symbolOptions[i]);
			this._buttonIndexToSymbol[i] = logic.symbolOptions[i];	
		}

        //Setup sequence
		if (this._topSequenceImages != null) {
			// Hides every top image first, so slots left from a longer earlier sequence do not
			// stay visible.
			var hideImageCounter = _topSequenceImages.Length;
			while (hideImageCounter-- > 0){
				var image = this._topSequenceImages[hideImageCounter];
				this._topSequenceImages[hideImageCounter].color = new Color(image.color.r, image.color.g, image.color.b, 0);
			}	
		}

        // Writes two copies of the sequence, one per example row; e.g. a length of 3 fills indices
        // 0–5 with A B C A B C via i % length.
        var times = logic.sequence.Count * 2;
		for (int i = 0; i < times; ++i) {
			var image = this._topSequenceImages[i]; 

			image.sprite = this.tileSprites.GetSprite(logic.sequence[i % logic.sequence.Count]);
			image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
		}
    }

    //Everytime the button gets pressed, call this with the symbol on the button
    protected void ButtonTap(int index) {
		if (!allowClicks){
			return;
		}
        var symbol = this._buttonIndexToSymbol[index];
        this.buttonTapped.Emit(symbol);
    }
   
    //A visual update of what the user has selected
    public void SetSelection(int position, HackingLogic.Symbol symbol) {
        // User slots follow the two example copies; e.g. with a length of 3, position 1 maps to
        // index 7.
        var index         = this._sequenceLength * 2 + position;
        var originalImage = this._topSequenceImages[index];

        originalImage.sprite = this.tileSprites.GetSprite(symbol);
        originalImage.color  = new Color(originalImage.color.r, originalImage.color.g, originalImage.color.b, 1);
    }

    //Get the world position of a button containing a specific symbol
    public Vector3 PositionOf(HackingLogic.Symbol symbol) {
        // Uses the first grid button whose symbol is equal; returns Vector3.zero when none
        // matches.
        var index = Array.IndexOf(this._buttonIndexToSymbol, symbol);

        if (index > -1) {
            var image = this._buttonImages[index];
            return image.transform.position;
        }

        return Vector3.zero;
    }

	public Vector3 AnchoredPositionOf(HackingLogic.Symbol symbol, RectTransform target){
		var index = Array.IndexOf(this._buttonIndexToSymbol, symbol);
		if (index > -1){
			var image = this._buttonImages[index];
            RectTransform from = image.transform as RectTransform;

			return SwitchToRectTransform(from, target);
		}
		return Vector3.zero;
    }

    /// <summary>
    /// Projects from's world position to screen space with a null camera, as used for screen-space
    /// overlay canvases. It converts that point into to's local space and offsets it by to's
    /// anchoredPosition minus its pivot offset, giving an anchoredPosition for to.
    /// </summary>
    Vector2 SwitchToRectTransform(RectTransform from, RectTransform to) {
        Vector2 localPoint;
        Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin, from.rect.height * from.pivot.y + from.rect.yMin);
         
        Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
        
        screenP += fromPivotDerivedOffset;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
        
        Vector2 pivotDerivedOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, 
                                                 to.rect.height * to.pivot.y + to.rect.yMin);
        return to.anchoredPosition + localPoint - pivotDerivedOffset;
    }

    //Highlight the button that corresponds to a specific symbol
    public void HighlightUIButton(HackingLogic.Symbol symbol, bool loop = false) {
		var index = Array.IndexOf(this._buttonIndexToSymbol, symbol);

		if (index > -1) {
			var button = this._buttons[index];
			var animator = button.GetComponent<Animator>();
			// AttentionLoop keeps playing until ClearHighlights resets the button.
			animator.Play(!loop ? "Attention" : "AttentionLoop");
    	}
	}

	//Let the user know they picked an incorrect button
	public void PlayUIIncorrect(HackingLogic.Symbol symbol){
		var index = Array.IndexOf(this._buttonIndexToSymbol, symbol);

		if (index > -1) {
			var button = this._buttons[index];
			var animator = button.GetComponent<Animator>();
			animator.Play("Wrong");
		}
	}

	//Let the user know they picked a correct button
	public void PlayUICorrect(HackingLogic.Symbol symbol){
		var index = Array.IndexOf(this._buttonIndexToSymbol, symbol);

		if (index > -1) {
			var button = this._buttons[index];
			var animator = button.GetComponent<Animator>();
			animator.Play("Correct");
		}
	}

	public void HighlightSequence(int index){
		// A negative index counts from the end; e.g. -1 with 9 images selects index 8.
		if (index < 0){
			index = _topSequenceImages.Length + index;
		}

		var animator = _topSequence[index].GetComponent<Animator>();
		animator.Play ("TopAttention");
	}

	public void ClearSequenceHighlights(){
		for (int i =0; i < _topSequence.Length; ++i){
			var animator = _topSequence[i].GetComponent<Animator>();
			// Playing at normalized time 1 jumps to the end of InitialButton, resetting the pose
			// immediately.
			animator.Play("InitialButton", 0, 1f);
		}
	}

	//Clear out highlighted buttons
    public void ClearHighlights() {
        for (int i = 0; i < this._buttons.Length; ++i) {
            var button   = this._buttons[i];
            var animator = button.GetComponent<Animator>();
			animator.Play("InitialButton", 0, 1f);
        }
    }
}
