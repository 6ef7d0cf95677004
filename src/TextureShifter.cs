/*
 * Lets the player pick a picture from an images folder next to the data folder and show it on this
 * renderer. Start builds the folder path. LateUpdate rescans when the path changes, mirrors the
 * linked button into the StateManager "dialog" flag, and swaps between lit and unlit materials.
 * OnGUI shows a thumbnail grid while the dialog is open and applies the clicked image, scaling the
 * object to its aspect ratio. Update slides the parent between the rear and front points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class TextureShifter : MonoBehaviour {

	private List<string> fileList = new List<string>();
	private List<Texture2D> imageList = new List<Texture2D>();
	

	public ToggleButton button;
	public ToggleButton stateButton;
	private bool lastState ;

	public Material litMaterial ;
	public Material unlitMaterial ;
	
	public bool state ;
	public string path ;
	public string lastPath ;

	public Texture2D texture ;

	public Transform frontPoint ;
	public Transform rearPoint ;
	private float pointInterpol = 0.5f;

	public RepeaterButton frontRepeater ;
	public RepeaterButton rearRepeater ;

	// Use this for initialization
	public void Start () {

		//find the path of the project and append /images/
		var pathArr = Application.dataPath.Split('/');
		path = "" ;
		
		for(var i = 0; i < pathArr.Length-1; i++){
			path += pathArr[i] + "/" ;
		}
		path += "images/" ;

		if(texture) GetComponent<Renderer>().material.mainTexture = texture;

	}

	private Vector2 scrollPosition = Vector2.zero ;
	
	public void Update () {
		
		// Holding the front repeater moves toward the front point, and front wins if both are
		// held; a full traverse takes two seconds.
		if(frontRepeater.state) pointInterpol = Mathf.MoveTowards( pointInterpol, 1 , Time.deltaTime/2 );
		else if(rearRepeater.state) pointInterpol = Mathf.MoveTowards( pointInterpol, 0 , Time.deltaTime/2 );

		// The parent is lowered by (1 - localScale.z) times its own y scale, so images that OnGUI
		// scales shorter drop by the missing fraction.
		transform.parent.position = Vector3.Lerp(rearPoint.position, frontPoint.position, pointInterpol) - Vector3.up*(1-transform.localScale.z)*transform.parent.localScale.y ;
	
	}

	public void LateUpdate(){

		//disable the mesh if there isn't an image
		if(!gameObject.GetComponent<Renderer>().material.mainTexture) GetComponent<Renderer>().enabled = false ;
		else GetComponent<Renderer>().enabled = true ;

		//change material to favor clarity or glare
		if(stateButton.state != lastState){
			lastState = stateButton.state ;

			if(!lastState) GetComponent<Renderer>().material = litMaterial ;
			else GetComponent<Renderer>().material = unlitMaterial ;

			GetComponent<Renderer>().material.mainTexture = texture ;
		}

		//set the state manager
		if(button.state != state){
			StateManager.Set( "dialog" , button.state );
			state = button.state ;
		}

		//if the path has been changed
		if( lastPath != path ){
			// lastPath is updated inside GetFiles, so a scan starts once per path change; a
			// missing folder is checked again every frame.
			if(Directory.Exists( path )) StartCoroutine(GetFiles()) ;
		}

		//close the window if escape is pressed
		if( state ){
			if(Input.GetKeyDown( "escape" )){
				button.state = state = false ;
				StateManager.Set( "dialog" , false );
			}
		}
	}

	//loop through the folder and get all the images
	public IEnumerator GetFiles () {
		fileList.Clear();
		imageList.Clear();

		lastPath = path ;
		fileList = new List<string>( Directory.GetFiles(path) ) ;

		foreach(string file in fileList){
			
			string ext = Path.GetExtension(file) ;
			ext = ext.ToLower() ;
			
			if(ext == ".jpg" || ext == ".png" || ext == ".gif" || ext == ".bmp"){
				var temp = new WWW("file://" + file)	;
				yield return temp ;

				imageList.Add( temp.texture );
			}
			
		}
	}

	public void OnGUI () {
		

		if(state){

			int line = 0 ;
			int index = 1 ;
			// The content height grows by 70 pixels per full five images, using integer division,
			// plus 30 pixels.
			scrollPosition = GUI.BeginScrollView( new Rect( Screen.width/2 - 165 , Screen.height/2 - 100 , 330 , 200 ) , scrollPosition , new Rect( 0 , 0 , 250, 70*(imageList.Count/5) + 30 ) ) ;
			
			for(var b = 0; b < imageList.Count ; b++){

				// Thumbnails are 50 pixels on a 60-pixel grid, five to a row: index runs from 1 to
				// 5 and wrapping at 6 starts a new line.
				var texRect = new Rect( 60 * (index-1) , 60 * line , 50 , 50 );

				GUI.DrawTexture( texRect , imageList[b] );

				if(texRect.Contains(Event.current.mousePosition)){
					if(Input.GetMouseButtonDown(0)){

						texture = imageList[b] ;

						GetComponent<Renderer>().material.mainTexture = texture;

						button.state = state = false ;

						StateManager.Set( "dialog" , false );

						//fit texture in dimensions which best preserve proportions
						Vector2 resolution = Vector2.one;
						// The longer side stays at 1, so a 400x800 image gives an x scale of 0.5
						// and a z scale of 1.
						if(texture.width < texture.height) resolution.x = texture.width*1f/(texture.height*1f);
						else if( texture.width > texture.height ) resolution.y = texture.height*1f/(texture.width*1f);

						transform.localScale = new Vector3(resolution.x , 1 , resolution.y);

						// All children, such as decals that Gun parents to the object it hits, are
						// removed when the picture changes.
						foreach(Transform c in transform){

							Destroy( c.gameObject );
						}
					}
				}

				index++ ;

				if(index == 6){
					index = 1 ;
					line++ ;
				}
				
			}
			
			GUI.EndScrollView();
			
			// An empty folder shows a notice, and its OK button closes the dialog the same way
			// Escape does.
			if(imageList.Count == 0){
				GUI.Label( new Rect( Screen.width/2 - 200 , Screen.height/2 - 10 , 400 , 20 ) , "There are no images in the \"images\" folder." );

				if(GUI.Button(new Rect( Screen.width/2-200 , Screen.height/2 + 15 , 60 , 30 ) , "OK") ){
					button.state = state = false ;
					StateManager.Set( "dialog", false );
				}
			}
		}

	}


}
