/*
 * Loads a saved snapshot image from ./snap.png when the component starts, then for in_time seconds
 * draws it on the GUI as an 8 by 6 grid of tiles that shrink toward their own centres until
 * nothing is left. Update advances in_timer by GameTime.deltaTime, and OnGUI turns that into a
 * rate from 1 down to 0 for DoEffect. The snapshot file is deleted when the application quits.
 */
using UnityEngine;

public class doscenein : MonoBehaviour {
	
	protected float in_timer ;
	protected float in_time = 1.0f ;
	
	Texture snap_shot;
	float GridSizeX;
	float GridSizeY;
	protected int GridNoX = 8;
	protected int GridNoY = 6;
	
	Rect rect;
	Rect cord;
	
	Texture LoadTextureFromFile(string filename)
	{
		if (System.IO.File.Exists(filename))
		{
			byte[] bytes = System.IO.File.ReadAllBytes(filename);
			
			if(bytes != null)
			{
				Texture2D tex = new Texture2D(4, 4);
				// LoadImage replaces the 4x4 placeholder size with the size of the decoded image.
				tex.LoadImage(bytes);
				return tex;
			}
		}
		return null;
	}
	
	void OnApplicationQuit()
	{
		System.IO.File.Delete("./snap.png");
	}
	
	void Start () {
		
		in_timer = 0;
		snap_shot = LoadTextureFromFile("./snap.png");
		
		if(snap_shot !=null)
		{
			// Cell size in pixels, e.g. an 800x600 snapshot gives 100x100 cells; it is only set
			// when the file loaded, and DoEffect returns early otherwise.
			GridSizeX = (float)snap_shot.width/GridNoX ;
			GridSizeY = (float)snap_shot.height/GridNoY;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		in_timer += GameTime.deltaTime;
	}
	
	void DoEffect(float rate){
        if (snap_shot == null) return;

		float cur_x = 0 ;
		float cur_y;
		// Tile size scales with rate: 1 draws full cells, 0.5 draws half-size tiles centred in
		// each cell.
		float Width = rate * GridSizeX;
		float Height = rate * GridSizeY;
		
		for(int i=0;i<GridNoX ;++i)
		{
			cur_y = 0 ;
			for(int j=0;j< GridNoY;++j){
				rect.x = cur_x + (GridSizeX - Width)*0.5f;
				// GUI y grows downward, so row j=0 is placed at height - GridSizeY, the bottom row
				// of the screen rectangle.
				rect.y = snap_shot.height - GridSizeY - cur_y + (GridSizeY - Height) *0.5f;
				rect.width = Width;
				rect.height = Height;
				cord.width = Width / snap_shot.width ;
				cord.height = Height /snap_shot.height;
				cord.x = rect.x / snap_shot.width ;
				// Texture coordinates start at the bottom, so y is flipped back: with a 600 high
				// image and rate 1, j=0 gives rect.y 500 and cord.y (600-500-100)/600 = 0.
				cord.y = (snap_shot.height - rect.y - Height)/snap_shot.height;
				GUI.DrawTextureWithTexCoords(rect,snap_shot,cord);
				cur_y += GridSizeY;
			}//j
			cur_x+= GridSizeX;
		}//i
	}
	
	void  OnGUI(){
		// Once in_timer reaches in_time nothing more is drawn.
		if(in_timer < in_time) {
			DoEffect(1-in_timer/in_time);
		}
	}
}
