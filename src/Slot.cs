/*
 * A single grid cell that can be empty or colored, with an undo history shared by every cell. Each
 * change made through changeToColored or delete that is not flagged as a replay pushes the cell's
 * previous state, color, color index and hypothesis flag onto the static slotQueue. That queue
 * drops its oldest entry when it passes nbMaxOfSlotInSlotQueue. reverse and the skip-flag
 * overloads of toggle and delete replay a saved state without recording it. Hypothesis cells
 * shrink to 0.6 scale, and the first hypothesis cell carries a tag sprite until
 * reinitToDefaultSize spins it away.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour 
{
	public enum States
	{
		Empty,
		Full,
		Crossed,
		Colored
	}

	public class actionQueueElement
	{
		public Slot.States state;

		public Color color;

		public Slot slot;

		public int colorIndex;

		public bool isHypothese;
	}

	private int currentColorIndex = -1;

	private int correctColorIndex = -1;

	/// <summary>
	/// Cap on undo entries, shared by every slot.
	/// </summary>
	public static int nbMaxOfSlotInSlotQueue = 350;

	public exSprite sprite;

	/// <summary>
	/// Created by the first Awake and never cleared in this class, so it outlives individual slots.
	/// </summary>
	public static List<Slot.actionQueueElement> slotQueue;

	private Slot.States currentState;

	private short line;

	private short column;

	private bool isFirstHypothese;

	/// <summary>
	/// Set before a replayed change so that changeToColored and delete skip recording it; both
	/// clear it afterwards.
	/// </summary>
	private bool isReversing;

	private bool isHypotheseSlot;

	/// <summary>
	/// Position in slotQueue where hypothesis actions begin. It is decremented whenever the oldest
	/// entry is dropped, so it keeps pointing at the same action.
	/// </summary>
	public static int indexOfLastActionQueueElementBeforeHypothese;

	public void Awake()
	{
		if (Slot.slotQueue == null)
		{
			Slot.slotQueue = new List<Slot.actionQueueElement>();
		}
	}

	public void init(short pLine, short pColumn, int pCorrectColor)
	{
		this.line = pLine;
		this.column = pColumn;
		this.sprite.transform.position = new Vector3(this.sprite.transform.position.x, this.sprite.transform.position.y, (pColumn % 2 != 0) ? -(pLine % 2) - 2f : -(pLine % 2));
		this.sprite.GetComponent<Renderer>().enabled = false;
		this.correctColorIndex = pCorrectColor;
	}

	public void changeToColored(Color pNewColor, bool pHypothese)
	{
		if (!this.isReversing)
		{
			// The snapshot is taken before any field changes, so it records the state being
			// replaced.
			Slot.actionQueueElement actionQueueElement = new Slot.actionQueueElement();
			actionQueueElement.slot = this;
			actionQueueElement.state = this.currentState;
			actionQueueElement.color = this.sprite.color;
			actionQueueElement.colorIndex = this.currentColorIndex;
			actionQueueElement.isHypothese = this.isHypotheseSlot;

			this.isHypotheseSlot = pHypothese;
			Slot.slotQueue.Add(actionQueueElement);
			// At 351 entries the oldest is removed, bringing the count back to 350.
			if (Slot.slotQueue.Count > Slot.nbMaxOfSlotInSlotQueue)
			{
				if (Slot.indexOfLastActionQueueElementBeforeHypothese > 0)
				{
					Slot.indexOfLastActionQueueElementBeforeHypothese--;
				}
				Slot.slotQueue.RemoveAt(0);
			}
		}
		// Assigned outside the branch so that replayed changes also update the flag.
		this.isHypotheseSlot = pHypothese;
		this.currentState = Slot.States.Colored;
		exAtlas atlas = this.sprite.atlas;
		this.sprite.SetSprite(atlas, atlas.GetIndexByName("squareColor"), false);
		this.sprite.color = pNewColor;

		this.sprite.GetComponent<Renderer>().enabled = true;
		// Hypothesis cells shrink to 0.6 scale. A replayed normal change restores full size, while
		// a fresh normal change leaves the scale as it is.
		if (pHypothese)
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.5f));
		}
		else
		{
			if (this.isReversing)
			{
				iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
			}
		}
		// Clears the replay flag so the next user action is recorded again.
		this.isReversing = false;
	}

	public void reinitToDefaultSize()
	{
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
		if (this.isFirstHypothese)
		{
			this.isFirstHypothese = false;
			// The first hypothesis cell shrinks to nothing while spinning, and
			// reinitFirstHypothese runs when the shrink completes.
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.7f, "easeType", "easeInBack", "onComplete", "reinitFirstHypothese", "onCompleteTarget", base.gameObject));
			iTween.RotateTo(base.gameObject, iTween.Hash("z", 720f, "y", 0f, "time", 0.5f));
		}
	}

	public void reinitFirstHypothese()
	{
		// A cell holding no color is deleted; delete records an undo entry unless a replay is
		// pending.
		if (this.currentColorIndex == -1)
		{
			this.delete();
		}
		this.sprite.SetSprite(this.sprite.atlas, this.sprite.atlas.GetIndexByName("squareColor"), false);
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
	}

	public void reverseFirstHypothese(Color rColor, Slot.States rState, int rColorIndex)
	{
		this.reverse(rColor, rState, rColorIndex, false, false);

		this.sprite.SetSprite(this.sprite.atlas, this.sprite.atlas.GetIndexByName("squareColor"), false);
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
	}

	public void setFirstHypothese()
	{
		this.isFirstHypothese = true;
		this.sprite.SetSprite(this.sprite.atlas, this.sprite.atlas.GetIndexByName("suppositionTag"), false);
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
	}

	public bool getFirstHypothese()
	{
		return this.isFirstHypothese;
	}

	public bool isFull()
	{
		// Both Full and Colored count as filled; Crossed and Empty do not.
		return this.currentState == Slot.States.Full || this.currentState == Slot.States.Colored;
	}

	public int getCorrectColorIndex()
	{
		return this.correctColorIndex;
	}

	public void toggle(Color pColor, int pColorIndex, bool pIsHypothese)
	{
		this.changeToColored(pColor, pIsHypothese);
		// The index is set after changeToColored, so the recorded entry holds the previous index.
		this.currentColorIndex = pColorIndex;
	}

	public void toggle(Color pColor, int pColorIndex, bool pIsHypothese, bool doNoAddToSlotQueue)
	{
		// The flag only decides whether changeToColored records undo; the resulting cell is the
		// same either way.
		if (doNoAddToSlotQueue)
		{
			this.isReversing = true;
			this.changeToColored(pColor, pIsHypothese);
			this.currentColorIndex = pColorIndex;
		}
		else
		{
			this.changeToColored(pColor, pIsHypothese);
			this.currentColorIndex = pColorIndex;
		}
	}

	public void reverse(Color rColor, Slot.States rState, int rColorIndex, bool wasHypothese, bool ishypothese)
	{
		this.isReversing = true;
		// Restoring Empty goes through delete, which sees isReversing and skips recording.
		if (rState == Slot.States.Empty)
		{
			this.currentColorIndex = -1;
			this.delete();
		}
		else
		{
			// The cell stays a hypothesis only when both flags are true.
			this.changeToColored(rColor, wasHypothese && ishypothese);
			this.currentColorIndex = rColorIndex;
		}
	}

	public void delete()
	{
		if (!this.isReversing)
		{
			Slot.actionQueueElement actionQueueElement = new Slot.actionQueueElement();
			actionQueueElement.slot = this;
			actionQueueElement.state = this.currentState;
			actionQueueElement.color = this.sprite.color;
			actionQueueElement.colorIndex = this.currentColorIndex;
			actionQueueElement.isHypothese = this.isHypotheseSlot;

			Slot.slotQueue.Add(actionQueueElement);
			if (Slot.slotQueue.Count > Slot.nbMaxOfSlotInSlotQueue)
			{
				if (Slot.indexOfLastActionQueueElementBeforeHypothese > 0)
				{
					Slot.indexOfLastActionQueueElementBeforeHypothese--;
				}
				Slot.slotQueue.RemoveAt(0);
			}
		}
		this.isReversing = false;
		this.currentState = Slot.States.Empty;
		this.currentColorIndex = -1;
		// The first hypothesis cell keeps its tag visible even when emptied.
		if (!this.isFirstHypothese)
		{
			this.sprite.GetComponent<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// Passing false leaves the cell unchanged. Passing true empties it without recording and
	/// without touching isReversing.
	/// </summary>
	public void delete(bool doNotAddToSlotQueue)
	{
		if (doNotAddToSlotQueue)
		{
			this.currentState = Slot.States.Empty;
			this.currentColorIndex = -1;
			if (!this.isFirstHypothese)
			{
				this.sprite.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public int getColorIndex()
	{
		return this.currentColorIndex;
	}

	public Slot.States getState()
	{
		return this.currentState;
	}

	public float getSpriteWidth()
	{
		return this.sprite.width;
	}

	public short getLine()
	{
		return this.line;
	}

	public short getColumn()
	{
		return this.column;
	}

	public Color getColor()
	{
		return this.sprite.color;
	}
}
