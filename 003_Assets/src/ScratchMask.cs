/*
 * A scratch-off card that starts as an opaque black 244x346 mask texture, bound to the UITexture
 * material as "_PaintMaskTex", and erases it where the first touch drags across the card. Update
 * maps the pointer into texture pixels and builds line segments from consecutive frames. It plays
 * a scratch sound every 80 texture pixels of travel and passes each segment to Brush. PaintLine
 * blends pixels near the segment toward transparent and counts hits on pixels still at full alpha.
 * Once that count passes 80% of all pixels, UIManager's CardFinishEvent is raised and the card's
 * GameObject is destroyed.
 */
using UnityEngine;

public class EampleDraw : MonoBehaviour {

	public Camera myCamera;
	public BrushTool brush= new BrushTool();

	Texture2D texture;
	Color texCol;
	float zoom=1;
	
	float width;
	float extend;
	float stX;
	float stY;
	float enX;
	float enY;
	float lenX;
	float lenY;
	int startX;
	int startY;
	int endX;
	int endY;
	int lengthX;
	int lengthY;
	float sqrRad;
	float sqrRad2;
	Vector2 start;
	Vector2 center;
	Vector2 tempP;
	Color tempC;
	Rect imgRect;

	Vector2 dragStart;
	Vector2 dragEnd;
	Vector2 preDrag;

	Vector3 screenPosition; 

    int pixelCount;
    int currentPaintCount;

    float curDistance = 0;

    bool isFinished;

    AudioClip sfx_scratchcard;
	void Start()
    {
        myCamera = MarsSingelton<UIManager>.Instance.theUICamera;
        isFinished = false;
        texture = new Texture2D(244, 346);
		texCol = new Color(0f,0f,0f,0f);
        currentPaintCount = 0;
        // Equals 244 * 346, the pixel count of the mask, and is the denominator of the completion
        // percentage.
        pixelCount = 84424;
		// Scales the card against a 640-pixel reference height, so on a 1280-high screen zoom is 2
		// and the card spans 488x692 screen pixels.
		zoom = Screen.height / 640f;
		this.GetComponent<UITexture>().material.SetTexture("_PaintMaskTex", texture);
		
		Color maskCol = new Color(0, 0, 0, 1f);
		Color[] maskCols = new Color[pixelCount];
		for(int i = 0; i < texture.height; i++){
			for(int j = 0; j < texture.width; j++){
				// Row-major indexing (row * 244 + column) matches the layout SetPixels expects for
				// the 244-wide block.
				maskCols[i * 244 + j] = maskCol;
            }
		}
		texture.SetPixels(0, 0, 244, 346, maskCols);
		texture.Apply();

        if (sfx_scratchcard == null)
        {
            sfx_scratchcard = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_ScratchCard");
        }
	}
	
	void Update() {
        if (isFinished)
            return;
		Vector2 mousePosition = Vector2.zero;
		if(Input.touchCount>0)
			mousePosition = Input.GetTouch(0).position;
        // Flips the touch position to a top-left origin so it matches imgRect, which is built from
        // a flipped screen point.
        mousePosition.y = Screen.height - mousePosition.y;

        // Integer percentage, so finishing needs at least 81%, that is, 68384 counted pixels.
        if ((currentPaintCount * 100 / pixelCount) > 80)
        {
            isFinished = true;
            if (MarsSingelton<UIManager>.Instance.CardFinishEvent != null)
            {
                MarsSingelton<UIManager>.Instance.CardFinishEvent();
            }
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs;
            // isFinished stops later frames.
            DestroyThisCard();
        }

		if(Input.GetMouseButtonDown(0)) {
            curDistance = 0;
			screenPosition = myCamera.WorldToScreenPoint (this.transform.position);
            screenPosition.y = Screen.height - screenPosition.y; ;
			imgRect=new Rect(screenPosition.x-112* zoom,screenPosition.y-173* zoom, 244f * zoom, 346f * zoom);
			if (imgRect.Contains (mousePosition)) {
				// Converts to texture pixels with a bottom-up y. With zoom 2, a press 100 px right
				// and 60 px below the rect's top gives (50, 316).
				dragStart = mousePosition-new Vector2(imgRect.x,imgRect.y);
				dragStart.y=imgRect.height-dragStart.y;
				dragStart.x = Mathf.Round(dragStart.x / zoom);
				dragStart.y = Mathf.Round(dragStart.y / zoom);
				
				dragEnd = mousePosition-new Vector2(imgRect.x,imgRect.y);
				dragEnd.x = Mathf.Clamp (dragEnd.x, 0, imgRect.width);
				dragEnd.y = imgRect.height - Mathf.Clamp (dragEnd.y, 0, imgRect.height);
				dragEnd.x = Mathf.Round(dragEnd.x / zoom);
				dragEnd.y = Mathf.Round(dragEnd.y / zoom);
			} else
				dragStart = Vector2.zero;
		}
		if(Input.GetMouseButton(0)) {
			if(dragStart==Vector2.zero)
				return;
			dragEnd = mousePosition-new Vector2(imgRect.x,imgRect.y);
			dragEnd.x = Mathf.Clamp (dragEnd.x, 0, imgRect.width);
			dragEnd.y = imgRect.height - Mathf.Clamp (dragEnd.y, 0, imgRect.height);
			dragEnd.x = Mathf.Round(dragEnd.x / zoom);
			dragEnd.y = Mathf.Round(dragEnd.y / zoom);

            // Distance is measured in texture pixels between this frame's point and the previous
            // one.
            curDistance += Vector3.Distance(dragEnd, preDrag);
            if (curDistance > 80)
            {
                MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_scratchcard);
                curDistance = 0;
            }
            Brush(dragEnd,preDrag);
		}
		if(Input.GetMouseButtonUp(0)){
			dragStart=Vector2.zero;
			dragEnd=Vector2.zero;
            curDistance = 0;
		}
		// Keeps this frame's point so the next frame can draw a segment from it. After release it
		// is zero, and Brush then draws a single dot.
		preDrag=dragEnd;
	}
	
	void Brush(Vector2 p1, Vector2 p2) {
		if(p2==Vector2.zero) p2=p1;
		PaintLine (p1, p2, brush.width, texCol, brush.hardness, texture) ;
		texture.Apply ();
	}
	
	void PaintLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
		width=rad*2.0f;
		extend=rad;
		// The segment's bounding box is grown by the radius and clamped to the texture, so only
		// that block is read and written.
		stX = Mathf.Clamp (Mathf.Min (from.x, to.x) - extend, 0, tex.width);
		stY = Mathf.Clamp (Mathf.Min (from.y, to.y) - extend, 0, tex.height);
		enX = Mathf.Clamp (Mathf.Max (from.x, to.x) + extend, 0, tex.width);
		enY = Mathf.Clamp (Mathf.Max (from.y, to.y) + extend, 0, tex.height);
		startX = Mathf.FloorToInt (stX);
		startY = Mathf.FloorToInt (stY);
		endX = Mathf.FloorToInt (enX);
		endY = Mathf.FloorToInt (enY);
		lenX = enX - stX;
		lenY = enY - stY;
		lengthX = Mathf.FloorToInt (lenX);
		lengthY = Mathf.FloorToInt (lenY);
		sqrRad = rad * rad;
		// A one-pixel margin beyond the radius lets the soft edge of the falloff be included.
		sqrRad2 = (rad + 1) * (rad + 1);
		Color[] cols = tex.GetPixels (startX, startY, lengthX, lengthY, 0);
		start =new Vector2 (stX, stY);
		for(int y = 0; y < lengthY; y++) {
			for(int x = 0; x < lengthX; x++) {
				tempP=new Vector2(x,y)+start;
				center=tempP+new Vector2(0.5f,0.5f);
                // Squared distance from the pixel centre to the point that
                // Matrixf.NearestPointStrict returns for the segment.
                float sqrMag = (center - Matrixf.NearestPointStrict(from, to, center)).sqrMagnitude;
                if (sqrMag > sqrRad2)
                {
					continue;
                }

				// Color.Lerp clamps this weight to the range 0 to 1, so a large hardness drives
				// hit pixels to the fully transparent texCol.
				sqrMag = Matrixf.GaussFalloff(Mathf.Sqrt(sqrMag), rad) * hardness;
                if (sqrMag > 0f)
                {
                    tempC = Color.Lerp(cols[y * lengthX + x], col, sqrMag);
                    if (cols[y * lengthX + x].a == 1)
                        currentPaintCount++;
                }
                else
                {
                    tempC = cols[y * lengthX + x];
                }
				cols[y * lengthX + x] = tempC;
			}
		}
		// Writes the block back, and Brush then uploads it with Apply.
		tex.SetPixels (startX, startY, lengthX, lengthY, cols, 0);
	}

    public void DestroyThisCard()
    {
        Destroy(this.gameObject);
    }
}

[System.Serializable]
public class BrushTool{
	/// <summary>
	/// PaintLine uses width as the radius, so 40 gives a stroke about 80 texture pixels wide.
	/// </summary>
	public float width=40f;
	public float hardness=20f;
	public float spacing=1.0f;
}
