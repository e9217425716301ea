/*
 * Game-mode menu whose selectors sit on a horizontally paged holder. init refreshes the flight
 * time text and each selector's lock state. prevPage and nextPage move a target x position, and
 * Update eases the holder toward it.
 */
using UnityEngine;

public class gameModeScreen : MonoBehaviour {

	public gameModeSelector heliNormal;
	public gameModeSelector heliFree;
	public gameModeSelector heliRandom;
	
	public gameModeSelector privateNormal;
	public gameModeSelector privateFree;
	public gameModeSelector privateRandom;
	
	public gameModeSelector commercialNormal;
	public gameModeSelector commercialFree;
	public gameModeSelector commercialRandom;
	
	public gameModeSelector cargoNormal;
	public gameModeSelector cargoFree;
	public gameModeSelector cargoRandom;
	
	public gameModeSelector[] selectors;
	
	public tk2dTextMesh flightPointText;
	
	public Transform holder;
	
	public GameObject prevBut;
	public GameObject nextBut;
	
	int currentPage=0;
	
	Vector3 holderPos=Vector3.zero;
	
	/// <summary>
	/// Index of the last page, so pages run from 0 to 3 and the target x runs from 0 to -30.
	/// </summary>
	int numPage=3;

	// Use this for initialization
	void Start () {
		for(int i=0;i<selectors.Length;i++){
			selectors[i].init();
		}
		
		prevBut.SetActive(false);
		nextBut.SetActive(true);
	}
	
	public void init(){
		gameObject.SetActive(true);
		flightPointText.text=Main.instance.flightTime.ToString()+" Flight Time";
		for(int i=0;i<selectors.Length;i++){
			selectors[i].init();
		}
	}
	
	void prevPage(){
		if(currentPage>0){
			currentPage--;
			// Each page is 10 units wide; page 2 targets x = -20.
			holderPos.x=-10*currentPage;
			nextBut.SetActive(true);
			if(currentPage==0)prevBut.SetActive(false);
		}
	}
	
	void nextPage(){
		if(currentPage<numPage){
			currentPage++;
			holderPos.x=-10*currentPage;
			prevBut.SetActive(true);
			if(currentPage==numPage)nextBut.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Moving 5*deltaTime of the remaining distance each frame gives an eased slide, about 8%
		// per frame at 60 fps.
		holder.position=Vector3.Lerp(holder.position,holderPos,5*Time.deltaTime);
	}
}
