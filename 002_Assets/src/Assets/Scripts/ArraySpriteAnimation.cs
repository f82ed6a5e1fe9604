/*
 * Plays a flipbook animation on a MeshRenderer by moving the material's texture offset across a
 * sheet of CountX by CountY cells. Play, called from Awake when isAutoPlay is set, runs Init once,
 * resets the cursor and starts an optional delay. Update then moves a fractional cursor forward by
 * speed frames per second and maps it through SpriteArray to a cell number, which setTextureNumber
 * turns into an offset. Loop wraps around, ping-pong bounces between the ends, and once either
 * destroys the object or hides it and stops at the end.
 */
using UnityEngine;

public class ArraySpriteAnimation : MonoBehaviour {
    public int CountX;
    public int CountY;
    public int[] SpriteArray;       // 배열 순서에 따른 번호
    public float speed;
    public bool isAutoPlay = true;  // 시작하자 마자 출력
    public bool isDestroyWhenFinish = true; // 끝나면 파괴
    public enum ePlayType { ePT_LOOP, ePT_PINGPONG, ePT_ONCE};
    public ePlayType playtype;
    public float m_fWaitTime;        // 몇초 후 실행할 것인가?
    
    float waitingTime = 0.0f;       // 기다리는 시간
    /// <summary>
    /// Fractional position in SpriteArray; its integer part picks the frame shown, so speed is in
    /// frames per second.
    /// </summary>
    float arrayNumber = 0f;     // 어레이 넘버

    bool isPlaying = false;         // 실행중인지 판단

    Material mat;
    MeshRenderer mr;
    int PlayFoward;                 // 정방향 또는 역방향 실행

    void Awake()
    {
        if (isAutoPlay) Play();
    }

    void Init()
    {
        mr = GetComponent< MeshRenderer >();
        mr.enabled = false;
        // Reading material gives this renderer its own material instance, so offset changes stay
        // on this object.
        mat = renderer.material;
        if (SpriteArray == null || SpriteArray.Length == 0)
        {   // 배열이 없을 경우, 
            // With no custom order, every cell of the sheet plays in order from 0 to
            // CountX*CountY-1.
            SpriteArray = new int[ CountX * CountY ];
            for (int i = 0; i < SpriteArray.Length; i++) {
                SpriteArray[i] = i;
            }
        }

        // Each cell covers 1/CountX of the width and 1/CountY of the height; a 4x2 sheet gives a
        // scale of (0.25, 0.5).
        mat.mainTextureScale = new Vector2( 1f / CountX, 1f / CountY );
    }

    // play정의
    public void Play()
    {
        // mr doubles as the initialised flag, so a replay only resets the cursor.
        if (mr == null) {
            Init();
        }
        waitingTime = m_fWaitTime;
        PlayFoward = 0;
        arrayNumber = 0;
        isPlaying = true;
    }
    
    void Update () {
        if (!isPlaying) {
            return;
        }

        if (waitingTime > 0.0f)
		{
			waitingTime -= Time.smoothDeltaTime;
			return;
		}
		else
		{
			// The renderer stays hidden from Init until the delay runs out, so nothing shows
			// during the wait.
			mr.enabled = true;
		}
        switch (playtype)
        {
            case ePlayType.ePT_LOOP:
                PlayFoward = 0;
                    arrayNumber += speed * Time.smoothDeltaTime;
                    // A while loop rather than a single subtraction keeps the index valid even if
                    // one long frame carries the cursor past several whole cycles.
                    while (arrayNumber >= SpriteArray.Length) {
                        arrayNumber -= SpriteArray.Length;
                    }
                int AN = SpriteArray[ (int)arrayNumber ];
                setTextureNumber(AN);
                break;
            case ePlayType.ePT_PINGPONG:
		    if (PlayFoward == 0)  arrayNumber += speed * Time.smoothDeltaTime; 
			else if (PlayFoward == 1)  arrayNumber -= speed * Time.smoothDeltaTime;

		    // Past either end the cursor is clamped to the last or first frame and the direction
		    // flips, so the end frames show again on the way back.
		    if (arrayNumber >= SpriteArray.Length) {
			    PlayFoward = 1;
                arrayNumber = SpriteArray.Length - 1;
		    }
		    else if(arrayNumber < 0) {
			    PlayFoward = 0;
			    arrayNumber = 0f;   
		    }
		    int AN1 = SpriteArray[(int)arrayNumber];
		    setTextureNumber(AN1);
            break;
            case ePlayType.ePT_ONCE:
                PlayFoward = 0;

				arrayNumber += speed * Time.smoothDeltaTime; 
                // The end is checked before indexing so the cursor never reads past the array.
                if (arrayNumber >= SpriteArray.Length)
				{
					if (isDestroyWhenFinish)
					{
						Destroy(gameObject);
					}
					else
					{
						mr.enabled = false;
						isPlaying = false;
					}   // 종료
			    }
			    else{
				    int AN2 = SpriteArray[(int)arrayNumber];
				    setTextureNumber(AN2);
			    }
                break;
        }
    }

    public void setTextureNumber(int number)
    {
        // Cells are numbered row by row from the top-left, and y counts rows from the top starting
        // at 1 because the offset marks the cell's bottom edge measured from the texture's bottom.
        // On a 4x2 sheet, number 5 gives x 1, y 2 and offset (0.25, 0).
        int x = number % CountX;
        int y = number / CountX+1;
        mat.mainTextureOffset = new Vector2( mat.mainTextureScale.x * x, 1f - mat.mainTextureScale.y * y );
    }
}
