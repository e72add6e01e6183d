/*
 * Shows one word as a row of letter tiles, each with a text, a background image and an optional
 * particle effect. Populate instantiates LetterCount tiles from the prefab loaded in Awake, so
 * Awake must run first. Start sizes the row so that each letter is as wide as the computed row
 * height, then configures the horizontal layout. SetLetterAtPosition fills or clears one tile with
 * a hollow, filled or purchased background; SetWord and Restart go through it, and OrderedTiles
 * reads the background list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SingleWordPreview : MonoBehaviour {
    #region Properties

    public int LetterCount;

    #endregion

    #region Fields

    private List<Text> _letters;
    private List<Image> _backgrounds;
    private List<ParticleController> _particles;

    private Sprite _filledBgSprite;
    private Sprite _hollowBgSprite;
    private Sprite _purchasedBgSprite;
    private GameObject _letterPrefab;

    private float LINE_SPACING = 3f;
    private float LETTER_SPACING = 4f;
    private float SIDE_MARGINS = 5f;
    #endregion

    #region MonoBehaviour Methods

    void Awake () 
	{
		_letterPrefab = Resources.Load ("Prefabs/WordPreviewLetter") as GameObject;
		_filledBgSprite = Resources.Load<Sprite> ("Images/small_placeholder_tile_selected@2x");
		_hollowBgSprite = Resources.Load<Sprite> ("Images/small_placeholder_tile@2x");
		_purchasedBgSprite = Resources.Load<Sprite> ("Images/small_placeholder_tile_purchased@2x");
	}
	
	void Start () 
	{
		// A caller such as TargetWordsPanel may already have called Populate before Start, so
		// tiles are only built if none exist.
		if (_letters == null) {
			Populate ();
		}

		RectTransform rt = GetComponent<RectTransform> ();
		Transform parent = rt.parent.parent;
		RectTransform parentrt = parent.GetComponent<RectTransform> ();
		// The grandparent holds one child per row, and its height minus the gaps between rows is
		// split evenly; for example, height 100 with 3 rows gives (100 - 2*3)/3 = 31.33, rounded
		// up to 32.
		float availableVerticalSpacing = parentrt.rect.height - ((parent.childCount - 1) * LINE_SPACING);
		float letterHeight = Mathf.Ceil(availableVerticalSpacing / parent.childCount);

		// The width is one letterHeight per letter plus the gaps and both margins; for example, 4
		// letters at 32 give 128 + 12 + 10 = 150.
		float preferredWidth = letterHeight * LetterCount + ((LetterCount - 1f) * LETTER_SPACING) + (SIDE_MARGINS * 2);

		LayoutElement my_layout_comp = GetComponent<LayoutElement> ();
		my_layout_comp.preferredWidth = preferredWidth;

		HorizontalLayoutGroup hl = GetComponent<HorizontalLayoutGroup> ();
		hl.spacing = LETTER_SPACING;
		// Padding takes ints, so the margin is truncated.
		hl.padding.left = (int)SIDE_MARGINS;
		hl.padding.right = (int)SIDE_MARGINS;
	}

	#endregion

	#region Code Methods

	public void Populate()
	{
		_letters = new List<Text>();
		_backgrounds = new List<Image>();
		_particles = new List<ParticleController>();
		for (int i = 0; i < LetterCount; i++) {
			var newObject = Instantiate (_letterPrefab);
			// Passing false keeps the prefab's local position, rotation and scale under this row.
			newObject.transform.SetParent (transform, false);

			Text letter = newObject.GetComponentInChildren<Text>();
			Image background = newObject.GetComponent<Image>();
			ParticleController particleController = newObject.GetComponentInChildren<ParticleController>();

			// First, set default values.
			letter.text = string.Empty;

			// Save references.
			_letters.Add(letter);
			_backgrounds.Add(background);
			_particles.Add(particleController);
		}
	}

	public void SetLetterAtPosition(string letter, int position, bool purchased = false, bool burstParticles = false) {
		Debug.Log ("Setting letter : " + letter + " at position : " + position 
			+ ". purchased : " + purchased 
			+ ", stars : " + burstParticles);
		// Calls made before Populate are ignored, as are positions at or beyond the tile count.
		if (_letters == null) {
			return;
		}
		if (position < _letters.Count) {
			Text txt = _letters [position];
			Image bg = _backgrounds [position];
			ParticleController particleController = _particles[position];
			// A null or empty letter clears the tile back to the hollow background; particles can
			// only burst when a letter is set.
			if (string.IsNullOrEmpty (letter)) {
				SetLetter (txt, string.Empty);
				SetBackground (bg, _hollowBgSprite);
			} else {
				SetLetter (txt, letter.ToUpper());
				if (purchased) {
					SetBackground (bg, _purchasedBgSprite);
				} else {
					SetBackground (bg, _filledBgSprite);
				}
				Debug.Log ("Going to show stars. " + particleController);
				if (burstParticles && particleController != null) {
					particleController.Burst ();
				}
			}
		}
	}

	void SetLetter (Text text, string letter) {
		if (text != null) text.text = letter;
	}

	void SetBackground (Image background, Sprite image) {
		if (background != null) background.sprite = image;
	}

    public void SetWord (string word) {
	    // Populate must have run, and the word needs at least as many characters as there are
	    // tiles; any extra characters are ignored.
	    char[] wordChars = word.ToCharArray();
	    for (int i = 0; i < _letters.Count; i++)
	    {
	        var letter = wordChars[i].ToString();
		    SetLetterAtPosition(letter, i, purchased: false);
        }
    }

	public void Restart()
	{
	    if (_letters != null)
	    {
	        for (int i = 0; i < _letters.Count; i++)
	        {
	            SetLetterAtPosition(string.Empty, i);
	        }
	    }
	}

	public List<GameObject> OrderedTiles () {
		// The backgrounds sit on each tile's root object, so this returns the tiles in letter
		// order.
		return _backgrounds.Select(l => l.gameObject).ToList();
	}
	#endregion
}
