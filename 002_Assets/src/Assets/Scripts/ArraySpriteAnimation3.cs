/*
 * Timed flipbook over a CountX by CountY texture sheet, where each frame index in SpriteArray is
 * held for the matching terms entry, with an optional loop limit. Play initialises once, shows the
 * first frame right away, resets the counters and starts the delay. Update counts down the delay,
 * then steps one frame each time the current hold runs out. Loop and ping-pong count finished
 * passes in playLoop and call Finish when loopCount is reached; once calls Finish at the end.
 * Finish destroys the object, or hides it and clears isPlaying, which other code can read.
 */
using UnityEngine;

public class ArraySpriteAnimation3 : MonoBehaviour {
    public int CountX;
    public int CountY;
    public int[] SpriteArray;       // 배열 순서에 따른 번호
    public float[] terms;
    public bool isAutoPlay = true;  // 시작하자 마자 출력
    public bool isDestroyWhenFinish = true; // 끝나면 파괴
    public enum ePlayType { ePT_LOOP, ePT_PINGPONG, ePT_ONCE};
    public ePlayType playtype;
    /// <summary>
    /// Number of passes before Finish is called; 0 or less plays forever.
    /// </summary>
    public int loopCount = 0; //0이면 무한대
    /// <summary>
    /// Read-only from outside; Play sets it and Finish clears it when the object is kept.
    /// </summary>
    public bool isPlaying { get; private set; }

    
	public float m_fWaitTime;        // 몇초 후 실행할 것인가?
	float waitingTime = 0.0f;       // 기다리는 시간

	float playingTime = 0.0f;
	int arrayNumber = 0; //인덱스 번호
	/// <summary>
	/// Passes completed so far; Play resets it.
	/// </summary>
	int playLoop = 0;

    Material mat;
    Renderer mr;
    int PlayFoward;                 // 정방향 또는 역방향 실행

    void Awake()
    {
        if (isAutoPlay) Play();
    }

    void Init()
    {
        // Accepts any Renderer, not only a MeshRenderer.
        mr = GetComponent< Renderer >();
        mr.enabled = false;
        mat = renderer.material;
        if (SpriteArray == null || SpriteArray.Length == 0)
        {   // 배열이 없을 경우, 
            SpriteArray = new int[ CountX * CountY ];
            for (int i = 0; i < SpriteArray.Length; i++) {
                SpriteArray[i] = i;
            }
        }

        mat.mainTextureScale = new Vector2( 1f / CountX, 1f / CountY );
    }

    // play정의
    public void Play()
    {
        if (mr == null) {
            Init();
        }
        waitingTime = m_fWaitTime;
        PlayFoward = 0;
		isPlaying = true;
		arrayNumber = 0;
		playingTime = 0.0f;
		playLoop = 0;
		// Setting the first frame here makes it visible as soon as the delay ends, instead of
		// whatever offset the material already had.
		setTextureNumber(SpriteArray[arrayNumber]);
    }
    
    void Update () {
        if (!isPlaying) {
            return;
        }
		else if (waitingTime > 0.0f)
		{
			waitingTime -= Time.smoothDeltaTime;
			if (waitingTime <= 0.0f) {
				// The time by which the delay overshot in this frame is carried into playingTime
				// instead of being dropped.
				playingTime = -waitingTime;
				waitingTime = 0.0f;
			}
			else return;
		}

		mr.enabled = true;


		playingTime += Time.smoothDeltaTime;
		if (playingTime < terms[arrayNumber]) return;
		playingTime -= terms[arrayNumber];


        switch (playtype)
        {
            case ePlayType.ePT_LOOP:
                PlayFoward = 0;
				arrayNumber ++;
				if (arrayNumber >= SpriteArray.Length) {
					arrayNumber = 0;
					// A pass counts when the index wraps. With loopCount 2 and three frames, the
					// order is 0,1,2,0,1,2, and playback finishes on the second wrap without
					// showing frame 0 again.
					if (loopCount > 0) {
						playLoop ++;
						if (playLoop >= loopCount) {
							Finish();
							return;
						}
					}
				}
				setTextureNumber(SpriteArray[arrayNumber]);
				break;
		    case ePlayType.ePT_PINGPONG:
			if (PlayFoward == 0) arrayNumber++; 
			else if (PlayFoward == 1) arrayNumber--;

		    if (arrayNumber >= SpriteArray.Length) {
			    PlayFoward = 1;
                arrayNumber = SpriteArray.Length - 1;
				// In ping-pong each bounce at either end counts as one pass, so loopCount 2
				// finishes after one trip out and back.
				if (loopCount > 0) {
					playLoop ++;
					if (playLoop >= loopCount) {
						Finish();
						return;
					}
				}
		    }
		    else if(arrayNumber < 0) {
			    PlayFoward = 0;
			    arrayNumber = 0; 
				if (loopCount > 0) {
					playLoop ++;
					if (playLoop >= loopCount) {
						Finish();
						return;
					}
				}
		    }
		    setTextureNumber(SpriteArray[arrayNumber]);
            break;
            case ePlayType.ePT_ONCE:
                PlayFoward = 0;

				arrayNumber ++; 
                // Once mode needs no loop counting.
                if (arrayNumber >= SpriteArray.Length) Finish();
			    else setTextureNumber(SpriteArray[arrayNumber]);
                break;
        }
    }

	/// <summary>
	/// Shared end of playback for all three modes.
	/// </summary>
	void Finish()
	{
		if (isDestroyWhenFinish)
		{
			Destroy(gameObject);
		}
		else
		{
			mr.enabled = false;
			isPlaying = false;
		}
	}

    public void setTextureNumber(int number)
    {
        // Turns a cell number into a texture offset, with rows counted from the top; number 0 on a
        // 4x2 sheet gives offset (0, 0.5), the top-left cell.
        int x = number % CountX;
        int y = number / CountX+1;
        mat.mainTextureOffset = new Vector2( mat.mainTextureScale.x * x, 1f - mat.mainTextureScale.y * y );
    }
}
