/*
 * Loads a level from a Resources text asset or the weekly XML, builds the grid of Slot objects,
 * and lays out clues, gradients and error sprites before scaling the board to the screen. The rows
 * array holds the same Slot objects as slots, so every rule method scans lines and columns the
 * same way. getValue turns one colour of one row into a clue value. checkRow, checkWin and
 * hasError compare that value for the painted colours against the correct ones. Saved progress and
 * trial-mode snapshots both store colours as a flat, line-major list of indices.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The grid: loads a level, lays out slots, clues and error sprites, checks the lines and the win.
/// Origin is the top-left corner of the grid; clues sit left of the lines and above the columns.
/// A "row" below is a line (0 … numberOfLines - 1) or a column (numberOfLines + column).
/// </summary>
public class Board : MonoBehaviour
{
	public Slot slotPrefab;
	public Number numberPrefab;
	public ErrorSprite errorPrefab;
	public exSprite gradientPrefab;
	public BtColor[] btColors;
	public pencilToggleManager[] pencils;
	public GameObject erasertoggle;

	public Color[] matColors = { Color.black };
	public int numberOfLines = 0;
	public int numberOfColumns = 0;
	public int numberOfColorMax = 0;
	public bool hasDoneOneError = false;

	private float slotWidth;
	private Slot[,] slots;
	private Slot[][] rows;
	private List<Number>[] numbers;
	private List<int>[] clueColors;
	private ErrorSprite[] errors;
	private List<GameObject> gradients = new List<GameObject>();
	private int[] savedColors;
	private Game game;

	// Room left for the board on the 640x1136 screen (top UI and bottom buttons excluded).
	private const float AREA_WIDTH = 600f;
	private const float AREA_HEIGHT = 740f;
	private const float AREA_CENTER_Y = 30f;

	#region load

	public void loadBoard(int pLevelId)
	{
		game = FindObjectOfType(typeof(Game)) as Game;
		// Zeroed first so an unreadable level leaves both counts at 0; checkWin then loops over
		// nothing and returns false.
		numberOfLines = 0;
		numberOfColumns = 0;
		int[,] lSolution = readLevel(pLevelId);
		if (lSolution == null)
		{
			return;
		}
		numberOfLines = lSolution.GetLength(0);
		numberOfColumns = lSolution.GetLength(1);

		transform.localScale = Vector3.one;
		transform.position = Vector3.zero;
		slotWidth = slotPrefab.getSpriteWidth();
		slots = new Slot[numberOfLines, numberOfColumns];
		for (short l = 0; l < numberOfLines; l++)
		{
			for (short c = 0; c < numberOfColumns; c++)
			{
				Slot lSlot = Instantiate(slotPrefab);
				lSlot.name = "slot_" + l + "_" + c;
				lSlot.tag = "slot";
				place(lSlot.transform, (c + 0.5f) * slotWidth, -(l + 0.5f) * slotWidth, 0);
				lSlot.init(l, c, lSolution[l, c]);
				slots[l, c] = lSlot;
			}
		}

		int lRowCount = numberOfLines + numberOfColumns;
		rows = new Slot[lRowCount][];
		numbers = new List<Number>[lRowCount];
		errors = new ErrorSprite[lRowCount];
		for (int r = 0; r < lRowCount; r++)
		{
			// A line holds numberOfColumns slots and a column holds numberOfLines; with 5 lines,
			// row 7 is column 2, built from slots[i, 2].
			rows[r] = new Slot[r < numberOfLines ? numberOfColumns : numberOfLines];
			for (int i = 0; i < rows[r].Length; i++)
			{
				rows[r][i] = r < numberOfLines ? slots[r, i] : slots[i, r - numberOfLines];
			}
		}
		// layoutClues needs rows and matColors, and fitToScreen needs slotWidth, so this order
		// matters.
		layoutClues();
		initColorButtons();
		fitToScreen();
	}

	/// <summary>
	/// The level's correct colour per cell (-1 empty), or null when it cannot be read.
	/// </summary>
	private int[,] readLevel(int pLevelId)
	{
		string lText = null;
		if (PlayerInfo.Instance.isDuringTuesdaySeason())
		{
			int lWeek = PlayerInfo.Instance.getCurrentSeasonWeek();
			// The week number is padded to two digits, so week 3 is written "03".
			lText = loadText("Levels/Season" + PlayerInfo.Instance.getCurrentSeason() + "/Tlevel_" + (lWeek < 10 ? "0" : string.Empty) + lWeek + "_" + pLevelId);
		}
		else if (PlayerInfo.Instance.isCurrentLevelIsTuesday)
		{
			// The weekly XML starts with one extra character, dropped as PaintThumbnail does.
			string lXml = pLevelId >= 1 && pLevelId <= 9 ? PlayerInfo.Instance.getTuesdayXml(pLevelId - 1) : null;
			if (!string.IsNullOrEmpty(lXml))
			{
				lText = lXml.Substring(1);
			}
		}
		else
		{
			lText = loadText("Levels/level_" + pLevelId);
		}
		if (lText == null)
		{
			return null;
		}
		try
		{
			XmlDocument lDoc = new XmlDocument();
			// With no resolver, external DTDs or entities named in the text are not fetched.
			lDoc.XmlResolver = null;
			lDoc.LoadXml(lText);
			// Only the number of line and column elements anywhere in the document sets the grid
			// size; their contents are not read here.
			int lLines = lDoc.SelectNodes("//line").Count;
			int lColumns = lDoc.SelectNodes("//column").Count;
			XmlNodeList lColors = lDoc.SelectNodes("//colors");
			if (lLines == 0 || lColumns == 0 || lColors.Count == 0)
			{
				return null;
			}
			int[,] lSolution = new int[lLines, lColumns];
			for (int l = 0; l < lLines; l++)
			{
				for (int c = 0; c < lColumns; c++)
				{
					// Any cell that no colours element lists stays -1, meaning empty.
					lSolution[l, c] = -1;
				}
			}
			Color[] lMatColors = new Color[lColors.Count];
			for (int i = 0; i < lColors.Count; i++)
			{
				XmlNode lNode = lColors[i];
				// A missing r, g or b attribute reads as 0.
				lMatColors[i] = new Color(readFloat(lNode, "r"), readFloat(lNode, "g"), readFloat(lNode, "b"));
				foreach (string lCell in lNode.InnerText.Split(','))
				{
					if (lCell.Trim().Length == 0)
					{
						continue;
					}
					int lIndex = int.Parse(lCell.Trim(), CultureInfo.InvariantCulture);
					if (lIndex >= 0 && lIndex < lLines * lColumns)
					{
						lSolution[lIndex / lColumns, lIndex % lColumns] = i;
					}
				}
			}
			// The colours are replaced only after the whole level has parsed.
			matColors = lMatColors;
			numberOfColorMax = lMatColors.Length;
			return lSolution;
		}
		catch (System.Exception lException)
		{
			Debug.LogError("Level " + pLevelId + " unreadable: " + lException.Message);
			return null;
		}
	}

	private string loadText(string pPath)
	{
		TextAsset lAsset = Resources.Load(pPath, typeof(TextAsset)) as TextAsset;
		return lAsset != null ? lAsset.text : null;
	}

	private float readFloat(XmlNode pNode, string pName)
	{
		XmlAttribute lAttribute = pNode.Attributes[pName];
		return lAttribute != null ? float.Parse(lAttribute.Value, CultureInfo.InvariantCulture) : 0f;
	}

	private void place(Transform pTransform, float pX, float pY, float pZ)
	{
		pTransform.parent = transform;
		pTransform.localPosition = new Vector3(pX, pY, pZ);
	}

	/// <summary>
	/// One clue per colour of each row, right-aligned against the grid, a gradient behind each
	/// row's clues and an error sprite after its end.
	/// </summary>
	private void layoutClues()
	{
		float lBand = gradientPrefab.height;
		int lMaxClues = 1;
		clueColors = new List<int>[rows.Length];
		for (int r = 0; r < rows.Length; r++)
		{
			clueColors[r] = new List<int>();
			for (int k = 0; k < numberOfColorMax; k++)
			{
				// Only colours present in the row's solution get a clue.
				if (getValue(rows[r], k, true) != 0)
				{
					clueColors[r].Add(k);
				}
			}
			lMaxClues = Mathf.Max(lMaxClues, clueColors[r].Count);
		}
		// Clues are one slot apart unless too many fit the band; with band 200, slotWidth 64 and 4
		// clues, the step is min(64, 50) = 50.
		float lStep = Mathf.Min(slotWidth, lBand / lMaxClues);
		for (int r = 0; r < rows.Length; r++)
		{
			bool lIsLine = r < numberOfLines;
			float lAlong = ((lIsLine ? r : r - numberOfLines) + 0.5f) * slotWidth;

			exSprite lGradient = Instantiate(gradientPrefab);
			lGradient.name = "gradient_" + r;
			lGradient.width = lIsLine ? lBand : slotWidth;
			lGradient.height = lIsLine ? slotWidth : lBand;
			// Line gradients are centred left of the grid, at x = -band/2, and column gradients
			// above it, at y = band/2.
			place(lGradient.transform, lIsLine ? -lBand / 2 : lAlong, lIsLine ? -lAlong : lBand / 2, 1);
			gradients.Add(lGradient.gameObject);

			numbers[r] = new List<Number>();
			int lCount = clueColors[r].Count;
			for (int i = 0; i < lCount; i++)
			{
				int lColor = clueColors[r][i];
				Number lNumber = Instantiate(numberPrefab);
				lNumber.name = "number_" + r + "_" + i;
				// The last clue lies nearest the grid; with 3 clues and step 50, i = 0 is 125 away
				// and i = 2 is 25 away.
				float lAcross = (lCount - i - 0.5f) * lStep;
				place(lNumber.transform, lIsLine ? -lAcross : lAlong, lIsLine ? -lAlong : lAcross, -5);
				lNumber.setText(getValue(rows[r], lColor, true).ToString());
				lNumber.checkIsAGroup();
				lNumber.setColor(matColors[lColor]);
				numbers[r].Add(lNumber);
			}

			errors[r] = Instantiate(errorPrefab);
			errors[r].name = "error_" + r;
			// Half a slot past the row's end; 10 columns of width 64 give 672.
			float lAfter = (lIsLine ? numberOfColumns : numberOfLines) * slotWidth + slotWidth / 2;
			place(errors[r].transform, lIsLine ? lAfter : lAlong, lIsLine ? -lAlong : -lAfter, -5);
			errors[r].hide();
		}
	}

	private void initColorButtons()
	{
		// pencils[i] is paired with btColors[i].
		for (int i = 0; i < btColors.Length; i++)
		{
			if (btColors[i] == null)
			{
				continue;
			}
			if (i < numberOfColorMax)
			{
				btColors[i].init(matColors[i], i);
				pencils[i].setColor(matColors[i]);
			}
			else
			{
				btColors[i].hide();
				pencils[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Scales the board (clues, grid and error sprites) into the free area of the screen.
	/// </summary>
	private void fitToScreen()
	{
		float lBand = gradientPrefab.height;
		float lLeft = -lBand;
		float lRight = getWidth() + slotWidth;
		float lTop = lBand;
		float lBottom = -getHeight() - slotWidth;
		// The bounds are the clue band on the left and top, plus one slot right and below for
		// error sprites. With band 200, slotWidth 64 and a 10x10 grid, both sides are 904, so the
		// scale is min(600/904, 740/904) ≈ 0.66.
		float lScale = Mathf.Min(AREA_WIDTH / (lRight - lLeft), AREA_HEIGHT / (lTop - lBottom));
		transform.localScale = new Vector3(lScale, lScale, 1);
		// Moves the centre of those bounds to (0, AREA_CENTER_Y).
		transform.position = new Vector3(-lScale * (lLeft + lRight) / 2, AREA_CENTER_Y - lScale * (lTop + lBottom) / 2, 0);
	}

	public float getWidth()
	{
		return numberOfColumns * slotWidth;
	}

	public float getHeight()
	{
		return numberOfLines * slotWidth;
	}

	#endregion

	#region rules

	/// <summary>
	/// Clue value of a colour in a row: 0 when absent, 100 + count for a block of 2 or more,
	/// else the count. pSolution reads the correct colours, otherwise the painted ones.
	/// </summary>
	private int getValue(Slot[] pRow, int pColor, bool pSolution)
	{
		int lCount = 0;
		int lFirst = -1;
		int lLast = -1;
		for (int i = 0; i < pRow.Length; i++)
		{
			int lColor = pSolution ? pRow[i].getCorrectColorIndex() : pRow[i].getColorIndex();
			if (lColor == pColor)
			{
				lCount++;
				if (lFirst < 0)
				{
					lFirst = i;
				}
				lLast = i;
			}
		}
		// The span from the first to the last match equals the count only when the matches are
		// adjacent. For example, k,k,-,k gives 3, but -,k,k,k gives 103. One cell always gives 1.
		if (lCount >= 2 && lLast - lFirst + 1 == lCount)
		{
			return 100 + lCount;
		}
		return lCount;
	}

	private bool hasError(int pRow)
	{
		for (int k = 0; k < numberOfColorMax; k++)
		{
			int lPainted = getValue(rows[pRow], k, false);
			if (lPainted == 0)
			{
				continue;
			}
			int lClue = getValue(rows[pRow], k, true);
			// It is an error to paint a colour absent from the clue, or to paint more cells than
			// the clue counts. It is also an error to paint the right count in the wrong shape,
			// such as 3 scattered cells for clue 103. Fewer cells than the clue is not an error.
			if (lClue == 0 || lPainted % 100 > lClue % 100 || (lPainted % 100 == lClue % 100 && lPainted != lClue))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the row's clues and shows or hides its error sprite; a new error makes the cat
	/// angry when pWarn is set.
	/// </summary>
	private void checkRow(int pRow, bool pWarn)
	{
		for (int i = 0; i < numbers[pRow].Count; i++)
		{
			// numbers[pRow][i] and clueColors[pRow][i] were built in the same loop, so they refer
			// to the same colour.
			numbers[pRow][i].setCheck(getValue(rows[pRow], clueColors[pRow][i], false) == numbers[pRow][i].getNumber());
		}
		bool lError = hasError(pRow);
		// Only the change to an error shows the sprite and can warn, so a lasting error does not
		// make the cat angry again on each check.
		if (lError && !errors[pRow].isDisplayed())
		{
			errors[pRow].display();
			if (pWarn)
			{
				hasDoneOneError = true;
				if (game != null)
				{
					game.displayAngryCat();
				}
			}
		}
		else if (!lError && errors[pRow].isDisplayed())
		{
			errors[pRow].hide();
		}
	}

	public void checkThisSlot(Slot pSlot)
	{
		checkThisSlot(pSlot, false);
	}

	public void checkThisSlot(Slot pSlot, bool pIsUndo)
	{
		// Undo re-checks both rows of the slot without counting an error or warning.
		checkRow(pSlot.getLine(), !pIsUndo);
		checkRow(numberOfLines + pSlot.getColumn(), !pIsUndo);
		// The victory coroutine is not started again once the game is over.
		if (game != null && !game.isGamOver() && checkWin())
		{
			game.StartCoroutine(game.waitForVictory(1f));
		}
	}

	public void checkNumbersAndErrors()
	{
		for (int r = 0; r < numberOfLines + numberOfColumns; r++)
		{
			checkRow(r, false);
		}
	}

	public bool checkWin()
	{
		for (int r = 0; r < numberOfLines + numberOfColumns; r++)
		{
			for (int k = 0; k < numberOfColorMax; k++)
			{
				// Whole values are compared, the 100 block marker included, so the block shape
				// must match too; colours absent from both sides give 0 = 0.
				if (getValue(rows[r], k, false) != getValue(rows[r], k, true))
				{
					return false;
				}
			}
		}
		return numberOfLines > 0;
	}

	#endregion

	#region slots

	public string getSlotsInStrings()
	{
		List<string> lValues = new List<string>();
		for (int l = 0; l < numberOfLines; l++)
		{
			for (int c = 0; c < numberOfColumns; c++)
			{
				// Line-major order, matched by the i / numberOfColumns, i % numberOfColumns
				// decoding in fillSlotsWithString and saveBoard.
				lValues.Add(slots[l, c].getColorIndex().ToString());
			}
		}
		return string.Join(",", lValues);
	}

	/// <summary>
	/// Paints the saved colours back without entering the undo queue; bad entries are skipped.
	/// </summary>
	public void fillSlotsWithString(string pSlots)
	{
		if (string.IsNullOrEmpty(pSlots) || slots == null)
		{
			return;
		}
		string[] lValues = pSlots.Split(',');
		// Entries beyond the grid are ignored; an unparsable entry leaves its cell unchanged.
		for (int i = 0; i < lValues.Length && i < numberOfLines * numberOfColumns; i++)
		{
			int lColor;
			if (int.TryParse(lValues[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out lColor))
			{
				paint(slots[i / numberOfColumns, i % numberOfColumns], lColor);
			}
		}
	}

	private void paint(Slot pSlot, int pColor)
	{
		// Any colour out of range, -1 included, clears the cell.
		if (pColor >= 0 && pColor < numberOfColorMax)
		{
			pSlot.toggle(matColors[pColor], pColor, false, true);
		}
		else
		{
			pSlot.delete(true);
		}
	}

	public void useMagicPencil(Slot pSlot, bool pIsHypothese)
	{
		int lCorrect = pSlot.getCorrectColorIndex();
		// Paints the correct colour when the cell differs from it, or clears a painted cell that
		// should stay empty.
		if (lCorrect >= 0 && pSlot.getColorIndex() != lCorrect)
		{
			pSlot.toggle(matColors[lCorrect], lCorrect, pIsHypothese);
		}
		else if (lCorrect < 0 && pSlot.getColorIndex() >= 0)
		{
			pSlot.delete();
		}
	}

	/// <summary>
	/// Keeps the board as it is when trial mode begins (pIsHypothese), or forgets it.
	/// </summary>
	public void saveBoard(bool pIsHypothese)
	{
		// Cleared first, so a call with false drops any kept board.
		savedColors = null;
		if (pIsHypothese && slots != null)
		{
			savedColors = new int[numberOfLines * numberOfColumns];
			for (int i = 0; i < savedColors.Length; i++)
			{
				savedColors[i] = slots[i / numberOfColumns, i % numberOfColumns].getColorIndex();
			}
		}
	}

	public void acceptHypothese()
	{
		foreach (Slot lSlot in slots)
		{
			if (lSlot.getColorIndex() >= 0)
			{
				// Repaints each coloured slot with its own colour through paint, whose toggle call
				// passes false where useMagicPencil passes its trial flag.
				paint(lSlot, lSlot.getColorIndex());
			}
		}
		reinitAllSlotsSize(false);
		savedColors = null;
	}

	public void cancelHypothese()
	{
		if (savedColors != null)
		{
			for (int i = 0; i < savedColors.Length; i++)
			{
				// Saved -1 entries clear their cells.
				paint(slots[i / numberOfColumns, i % numberOfColumns], savedColors[i]);
			}
		}
		reinitAllSlotsSize(false);
		savedColors = null;
		// All rows are checked again in one pass after the restore.
		checkNumbersAndErrors();
	}

	/// <summary>
	/// Brings every slot back to full size; a restart also forgets the board kept for trial mode.
	/// </summary>
	public void reinitAllSlotsSize(bool pIsRestart)
	{
		if (slots == null)
		{
			return;
		}
		foreach (Slot lSlot in slots)
		{
			lSlot.reinitToDefaultSize();
		}
		if (pIsRestart)
		{
			savedColors = null;
		}
	}

	public void clearAll()
	{
		if (slots == null)
		{
			return;
		}
		foreach (Slot lSlot in slots)
		{
			lSlot.delete(true);
		}
		// Empties the static undo queue kept on Slot and resets its index together with the board.
		Slot.slotQueue.Clear();
		Slot.indexOfLastActionQueueElementBeforeHypothese = 0;
		hasDoneOneError = false;
		checkNumbersAndErrors();
	}

	/// <summary>
	/// The victory picture: clues, gradients, error sprites and empty cells hidden.
	/// </summary>
	public void displayFinalImage()
	{
		for (int r = 0; r < rows.Length; r++)
		{
			foreach (Number lNumber in numbers[r])
			{
				lNumber.gameObject.SetActive(false);
			}
			errors[r].gameObject.SetActive(false);
		}
		foreach (GameObject lGradient in gradients)
		{
			lGradient.SetActive(false);
		}
		foreach (Slot lSlot in slots)
		{
			Renderer lCell = lSlot.GetComponent<Renderer>();
			if (lCell != null)
			{
				lCell.enabled = false;
			}
			lSlot.transform.localScale = Vector3.one;
		}
	}

	public void backToMenuAndClearContinueSave()
	{
		// The continue save is reset before the menu scene loads.
		PlayerInfo.Instance.resetContinueLevel();
		SceneManager.LoadScene("MenuScene");
	}

	#endregion
}
