using UnityEngine;

/// <summary>
/// Achievements.
/// </summary>
public class Achievements
{
	private int id;
    /// <summary>
    /// Initializes a new instance of the <see cref="Achievements"/> class.
    /// </summary>
    /// <param name="pId">P identifier.</param>
    /// <param name="pThresholdValue">P threshold value.</param>
    public Achievements (int pId, int pThresholdValue)
    {
        // The current value is read from the player's stored progress when the object is built and
        // is not refreshed later.
        currentValue = PlayerInfo.Instance.getAchievementValue(pId);
		thresholdValue = pThresholdValue;
		id = pId;
    }
	
	/// <summary>
    /// Gets or sets the current value.
    /// </summary>
    /// <value>The current value.</value>
	public int currentValue {
		get; set;
	}

    /// <summary>
    /// Gets the threshold value.
    /// </summary>
    /// <value>The threshold value.</value>
    public int thresholdValue {
        get;
        // Set only by the constructor, while the current value stays writable from outside.
        private set;
    }
	
	/// <summary>
    /// Determines whether this instance is achieved.
    /// </summary>
    /// <returns><c>true</c> if this instance is achieved; otherwise, <c>false</c>.</returns>
	public bool isAchieved() {
		// The threshold counts as reached, so a value equal to the threshold is already achieved.
		return currentValue >= thresholdValue;

    }
	
	/// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>The identifier.</returns>
	public int getId() { 
		return id;
    }

}
