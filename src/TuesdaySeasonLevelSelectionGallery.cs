/*
 * Lays out one painting button per week, 52 in all, in three rows that scroll horizontally, and
 * centres the view on the current season week. Drag input arrives through moveBy, which sets a
 * target x and a flag that Update follows, and releaseBy, which adds a short coast in the last
 * drag direction and tweens back when the target passes either end of the range from -getWidth()
 * to 0.
 */
using UnityEngine;
#pragma warning disable 0649


public class TuesdaySeasonLevelSelectionGallery : MonoBehaviour
{
		
		public ButtonTuesdaySeasonLevel buttonPrefab;
		public ParticleSystem gfx_newLevel;
		Sprite[] levelSprites;
		float xDirection;
		float xCurrentValue;
		bool mustMove;
		float xSpeed = 1.5f;
		short nbWeeks = 52;
		float paintingWidth = 30f;
		float paintingHeight = 45f;

		// Use this for initialization
		void Start ()
		{
				displayAllPainting ();
				if (PlayerInfo.Instance.getCurrentSeasonWeek () >= 0) {
						centerGalleryOnCurrentLevel (PlayerInfo.Instance.getCurrentSeasonWeek (), false);
				}
			
		}

		void Awake(){
				// Awake runs before Start, so the sprites are loaded before displayAllPainting
				// uses them.
				levelSprites = Resources.LoadAll<Sprite>("Sprites/TuesdayLevel/Season"+PlayerInfo.Instance.getCurrentSeason());
		}
		
		private void displayAllPainting ()
		{
		short nbColumns = 3;
		float scaleCoeff = 4f;
		float paddingValue = 25;
				int nbSprites = levelSprites.Length;
				for (int week=0; week<nbWeeks; week++) {
						
						ButtonTuesdaySeasonLevel instance = (ButtonTuesdaySeasonLevel)Instantiate (buttonPrefab);
					instance.transform.parent = transform;
					instance.transform.localScale = new Vector3(100*scaleCoeff,100*scaleCoeff,1);
					// Column is week / 3 and row is week % 3; week 4 gives x = -200 + 1·55·4 = 20
					// and y = 45·4·1.8 - 1·70·4 = 44.
					instance.transform.localPosition = new Vector3 ((-200 + (week / nbColumns) * (paintingWidth + paddingValue) * scaleCoeff ), paintingHeight* scaleCoeff*1.8f - week % nbColumns * (paintingHeight+paddingValue)*scaleCoeff , 0f);
						// Sprites are reused in a cycle when there are fewer of them than weeks;
						// the button id is the 1-based week.
						instance.init (week + 1, levelSprites [week%nbSprites], PlayerInfo.Instance.getSeasonLevelFinishForWeek ((short)(week + 1)));
				}
		}
	
		private float getWidth() {
			short nbColumns = 3;
			float scaleCoeff = 4f;
			float paddingValue = 25;
			// Integer division: 52 / 3 = 17 columns, so the width is 17·55·4 = 3740.
			return  nbWeeks/nbColumns  * (paintingWidth + paddingValue) * scaleCoeff ;
		}

		public void releaseBy (float pX)
		{
				mustMove = false;
			
					// Coasts by three times the last nonzero drag step over 0.5 s; the clamp tests
					// the drag target xCurrentValue, not the tweened position.
					iTween.MoveAdd(gameObject,iTween.Hash ("x",xDirection*3,"time",0.5f));
					if(xCurrentValue <  -getWidth()){
							xCurrentValue = -getWidth();
							iTween.MoveTo(gameObject,iTween.Hash ("x",xCurrentValue,"time",0.5f,"easeType","easeOutQuint"));
					}else if(xCurrentValue > 0){
						xCurrentValue = 0;
						iTween.MoveTo(gameObject,iTween.Hash ("x",xCurrentValue,"time",0.5f,"easeType","easeOutQuint"));
					}
				
		
		}

	void Update() {
		if (mustMove) {

						// Lerp clamps t to 1, so with xSpeed 1.5 the gallery jumps straight to the
						// target each frame.
						transform.position = Vector3.Lerp (transform.position, new Vector3 (xCurrentValue, transform.position.y, transform.position.z), xSpeed);
				}
	}

		public bool moveBy (float pX)
		{
				 
				mustMove = true;
				if (pX != 0) {
						xDirection = pX;
				}
				xCurrentValue = transform.position.x + pX;
		
				
				// Returns whether this step moved more than 10 units either way.
				return Mathf.Abs (pX) > 10;
		}

		void centerGalleryOnCurrentLevel (int pId, bool pReveal)
		{

				foreach (Transform child in transform) {
						if (child.GetComponent<ButtonTuesdaySeasonLevel> () != null) {
								ButtonTuesdaySeasonLevel instance = child.GetComponent<ButtonTuesdaySeasonLevel> ();
								if (instance.idLevel == pId) {
										// idLevel is the 1-based week, so pId must be a week
										// number; the gallery moves so that this painting sits
										// near x = 0, and only the first match is handled.
										iTween.MoveTo (gameObject, iTween.Hash ("x", -instance.transform.localPosition.x-paintingWidth/2, "time", 0.5f, "easeType", "easeOutQuint"));
										if (pReveal) {

												iTween.PunchRotation (instance.gameObject, iTween.Hash ("y", 720f, "time", 1.5f, "delay", .5f, "easeType", "easeOutCirc"));
												ParticleSystem ps = (ParticleSystem)Instantiate (gfx_newLevel);
												ps.transform.parent = instance.transform; 
												ps.Play ();
												GetComponent<AudioSource> ().Play ();
										} else {
												iTween.PunchRotation (instance.gameObject, new Vector3 (0, 0, 45), 1.3f);
										}
												
										return;
								}
					
						}
						
				}
		}

		
}
