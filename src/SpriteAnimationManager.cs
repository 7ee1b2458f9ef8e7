using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one frame of a grid sprite sheet by shifting the material's texture offset and scale.
/// Frames are numbered row by row from the top left.
/// </summary>
public class SpriteAnimationManager : MonoBehaviour 
{
	[System.Serializable]
	public class SpriteAnimation
	{
		public string name;
		public int startFrame;		
		public int endFrame;		
		public float FPS;
		public bool loop;
		public bool pingPong;
		public bool reverse;					//loop reverse, only used if loop is already true
		
		public SpriteAnimation( string name, int startFrame, int endFrame, float FPS, bool loop, bool pingPong = false, bool reverse = false)  //constructor that takes arguments
		{
			this.name = name;
			this.startFrame = startFrame;
			this.endFrame = endFrame;
			this.FPS = FPS;
			this.loop = loop;
			this.pingPong = pingPong;
			this.reverse = reverse;
		}
		
	}
	
	public int framesX;
	public int framesY;
	private float excessXPixelsRightSide;
	private float manualXOffsetFix;		//if, for some reason, the animation is "off" here - offset it further to the right
	public SpriteAnimation[] animations;	//array of all of our animation profiles
	
	private Texture spritesheet;		//our spritesheet
	private float xPixelsWidth = 0;		//loaded texture's width in pixels
	private float xPercentUsed;			//used to check how much of the width is being used - if there's excess, invisible frames will show
	private float timeTilNextFrame;		//for computing delay
	private bool isPlaying = false;		//playing an animation?
	private bool looping;
	private int currFrame = 0;			//the current frame of the sprite to display
	private float tileIncrementX;		// the X amount we increment everytime we jump to a frame to the right
	private float tileIncrementY;		// same thing, but vertical
	private SpriteAnimation currAnim;	//current animation's values
	private int currAnimNum;			//the number of the current animation
	private float framesXfloat;			//floats used so we don't constantly do casting for float/int division
	private float framesYfloat;
	private bool backwardsPong;			//store which way we're going for the pingpong mode
	private Vector2[] framePositions;	//the texture coordinates for each frame to pull
	private Dictionary<string, int> animationNames = new Dictionary<string, int>();	//enables us to search with strings instead of random animation#s
	private Quaternion origRotation;
	
	
	void Awake()
	{
		spritesheet = renderer.material.mainTexture;
		xPixelsWidth = spritesheet.width;
		framesXfloat = framesX;
		framesYfloat = framesY;
		for( int i=0; i<animations.Length; i++ )
		{
			// Animation names must be unique, because Dictionary.Add throws on a duplicate.
			animationNames.Add( animations[i].name, i );
		}
		
	}
	
	void Start () 
	{
		// E.g. 64 excess pixels on a 1024-pixel-wide sheet gives 1 - 64/1024 = 0.9375 of the width
		// used.
		if( excessXPixelsRightSide != 0 && xPixelsWidth != 0 )									//check if we have excess pixels and our spritesheet has a width
			xPercentUsed = 1 - (excessXPixelsRightSide / xPixelsWidth);				//get the percentage of width which is going to be used.
		else
			xPercentUsed = 1;														//otherwise don't bother accomodating for excess pixels,
		
		if( framesX != 0 && framesY != 0)											//make sure dividing by 0 is not an outcome
		{
			// E.g. 4 columns with the full width used gives steps of 0.25.
			tileIncrementX = xPercentUsed / framesXfloat;							//division by 0 is bad, so if we have X or Y frames = 0, it skips this step
			tileIncrementY = 1.0f / framesYfloat;
		}
		else																		//if X or Y frames is 0, it's going to throw a warning and
			Debug.Log("Division by zero! You must have at least 1 X and 1 Y frame.");	//the animations will definitely not play!!!
		
		// At least one animation is required, because an empty array throws here. Play also falls
		// back to entry 0.
		currAnim = animations[0];

		currFrame = 0;																//set current frame to 0
		
		framePositions = new Vector2[framesX*framesY];								//an array of all of the coordinates for each frame
		int currIndex = 0;																			//quick index counter
		// Texture v runs from the bottom, so rows start at the top and frame index = row * framesX
		// + column. With framesX 4 and framesY 2, frame 0 sits at (0, 0.5) and frame 4 at (0, 0).
		// Rows and columns are counted, not stepped in floats, so rounding never drops or adds one.
		for(int row = 1; row <= framesY; row++)
		{
			for(int column = 0; column < framesX; column++)
			{
				framePositions[currIndex]= new Vector2(column * tileIncrementX + manualXOffsetFix, 1.0f - row * tileIncrementY);
				currIndex++;														//increment so we get the next index down the array
			}
		}
		
		renderer.material.mainTextureScale = new Vector2(1.0f / framesXfloat, 1.0f / framesYfloat);				//size of regular frame
		
		isPlaying = false;
		// -1 matches no index, so the first Play is never taken as a repeat of the current
		// animation, even for animation 0.
		currAnimNum = -1;
	}
	
	void Update () 
	{
		if(isPlaying && currAnim != null && !currAnim.pingPong)							//this is 90% only for "non ping-pong" mode - ping pong will let you play forwards and then in reverse
		{
			// The timer is reset rather than carried over, so at most one frame advances per
			// Update however long that Update took. At 12 FPS a step is about 0.083 seconds.
			timeTilNextFrame-=Time.deltaTime;								//enqueue our delay
			if(timeTilNextFrame <= 0)										//if it's time to skip to the next frame..
			{
				if(currAnim.loop && !currAnim.reverse)							//if the animation is supposed to play over and over..
				{
					if(currFrame == currAnim.endFrame)							//..if it's the last frame, loop back to the start frame
					{
						currFrame = currAnim.startFrame;						//beginning
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
					else
					{
						currFrame++;											//otherwise just play the next frame
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
				}
				else	if(!currAnim.reverse)									//if the animation is supposed to only play once and is not reversed...
				{
					if(currFrame == currAnim.endFrame)							//..if it's the last frame, stop playing
					{
						StopAtFrame(currAnim.endFrame);
					}
					else
					{
						currFrame++;											//otherwise just play the next frame
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
				}
				else	if(currAnim.loop && currAnim.reverse)					//if the animation is supposed to play over and over... but reversed!
				{
					if(currFrame == currAnim.startFrame)							//..if it's the last frame, loop back to the start frame
					{
						currFrame = currAnim.endFrame;						//beginning
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
					else
					{
						currFrame--;											//otherwise just play the next frame
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
				}
				else	if(currAnim.reverse)									//if the animation is supposed to only play once and is reversed...
				{
					if(currFrame == currAnim.startFrame)							//..if it's the last frame, stop playing
					{
						StopAtFrame(currAnim.startFrame);
					}
					else
					{
						currFrame--;											//otherwise just play the next frame
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
				}
			}
		}
		else if(isPlaying && currAnim != null && currAnim.pingPong)				//if it's supposed to bounce back and forth
		{
			timeTilNextFrame-=Time.deltaTime;									//enqueue our delay
			if(timeTilNextFrame <= 0)											//if it's time to skip to the next frame..
			{
				// Ping-pong ignores loop and reverse and bounces between startFrame and endFrame
				// until stopped.
				if(currFrame == currAnim.endFrame)								//if it's the last frame..
				{
					currFrame--;
					backwardsPong = true;
					timeTilNextFrame = 1.0f / currAnim.FPS;
				}
				else if (currFrame == currAnim.startFrame)						//if it's the first frame...
				{
					currFrame++;
					backwardsPong = false;
					timeTilNextFrame = 1.0f / currAnim.FPS;
				}
				else
				{
					if(backwardsPong)											//if we're playing backwards..
					{
						currFrame--;
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
					else														//if moving normally..
					{
						currFrame++;
						timeTilNextFrame = 1.0f / currAnim.FPS;
					}
				}
			}
		}
		// This runs even when nothing is playing, so the last shown frame stays on screen.
		SetPosition(currFrame);													//always keep the texture coordinates set to match the current frame
	}
	
	public bool IsPlaying() 													//check if an animation is playing to chain animation loops together
	{
		return isPlaying;
	}
	
	public int CurrentFrame()													//get the current frame, for chaining animation loops together
	{
		return currFrame;
	}
	
	public void SetPosition(int currFrame)										//set the position of the frame (used in Update()
	{
		renderer.material.mainTextureOffset = new Vector2(framePositions[currFrame].x, framePositions[currFrame].y);
	}
	
	public void Play( string animationName="", int animationNumber=0) 		//play animation using string name or animation number
	{
		isPlaying = true;
		int currAnimIndex = 0;
		
		if(animationName != string.Empty && animationNames.ContainsKey(animationName))
			currAnimIndex = animationNames[animationName];						// disregard animation number if user passes both & the name is valid
		else
			currAnimIndex = animationNumber;									// otherwise if no name, use the passed numerical value
		
		// Calling Play again with the running animation leaves its frame and timer untouched.
		if(currAnimIndex != currAnimNum)										//don't restart the same animation
		{
			if(currAnimIndex < animations.Length)								// load the animation if we have one with that number
			{
				currAnim = animations[currAnimIndex];
				currAnimNum = currAnimIndex;
				// CAREFUL: I treat "backwards" animations as if they're forwards, meaning that they start
				// from the highest number.
				if(!animations[currAnimIndex].reverse)
					currFrame = animations[currAnimIndex].startFrame;
				else
					currFrame = animations[currAnimIndex].endFrame;
			}
			else
			{	
				currAnim = animations[0];										//otherwise start at the very first animation profile index... 
				currFrame = 0;
			}
			// An FPS of 0 makes this infinite, so the frame never advances.
			timeTilNextFrame = 1.0f / currAnim.FPS;
		}
	}
	
	/// <summary>
	/// -1 keeps the current frame. Clearing currAnim halts Update, and resetting currAnimNum lets
	/// Play restart the same animation.
	/// </summary>
	public void StopAtFrame(int frame = -1)										//stop at any frame
	{
		if(frame != - 1)														//if we get an arg, set it (allows flexibility)
			currFrame = frame;
		isPlaying = false;
		timeTilNextFrame = 0;
		currAnimNum = -1;														//setting these values allows the animation to restart
		currAnim = null;														//after stopping at ANY frame
	}
}
