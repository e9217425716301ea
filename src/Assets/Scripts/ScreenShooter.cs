/*
 * Takes a timestamped screenshot on request. capture only sets a flag. The next LateUpdate flips
 * the listed objects into the wanted visibility and requests the shot, and the following Update
 * flips the same objects back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenShooter : MonoBehaviour {

	public bool pauseEditor;
	bool recoverState;
	public GameObject[] notIncluded;
	public GameObject[] forceIncluded;
	bool doCapture;

	List<GameObject> toggleList=new List<GameObject>();

	void Start () {
		tag="EditorOnly";
	}

	public void capture(){
		doCapture=true;
	}

	void LateUpdate () {
		if(doCapture){
			doCapture=false;
			recoverState=true;

			// Only objects whose state actually needs changing are recorded, so toggling the same
			// list twice returns each object to its earlier state.
			toggleList.Clear();

			//Makes not included object not visible
			for(int i=0;i<notIncluded.Length;i++){
				if(notIncluded[i].activeSelf){
					toggleList.Add(notIncluded[i]);
				}
			}

			//Makes invisible forced-included object visible
			for(int i=0;i<forceIncluded.Length;i++){
				if(!forceIncluded[i].activeSelf){
					toggleList.Add(forceIncluded[i]);
				}
			}

			for(int i=0;i<toggleList.Count;i++){
				toggleList[i].SetActive(!toggleList[i].activeSelf);
			}

			System.DateTime t = System.DateTime.Now;
			// Including milliseconds in the timestamp keeps successive shots from sharing a file
			// name.
			string n="screen_shoot_"+t.Year+"_"+t.Month+"_"+t.Day+"_"+t.Hour+"_"+t.Minute+"_"+t.Second+"_"+t.Millisecond+".jpg";

			Application.CaptureScreenshot(n );
		}
	}

	void Update () {
		if(recoverState){
			for(int i=0;i<toggleList.Count;i++){
				toggleList[i].SetActive(!toggleList[i].activeSelf);
			}
			recoverState=false;
		}
	}
}
