/*
 * On-screen joystick built on a tk2d UI item. Touch down and release events toggle isTouching.
 * While touching, Update maps the touch point into the sprite's bounds as a -1..1 vector, moves
 * the handle there, and sets direction flags past a dead zone. GetPosition returns a smoothed copy
 * of that vector. Releasing, or losing the UI manager, resets the pad. When acceptInput is false,
 * touches are ignored and forceInput can move the handle instead.
 */
using UnityEngine;

public class VPad : tk2dUIBaseItemControl {

	public bool enableX=true;  //allows X vpad input
	public bool resetPos=true; 

	public bool acceptInput=true;
	
	public Transform handle;
	
	public bool invertX;
	public bool invertY;

	private Vector2 position = Vector2.zero;
	private Vector2 returnPosition = Vector2.zero;
	
	bool isTouching;
	
	bool isRight;
	bool isLeft;
	bool isDown;
	bool isUp;
	
	float deadZone=0.25f;

	/// <summary>
	/// Handlers are added in OnEnable and removed in OnDisable, so a disabled pad gets no touch
	/// events and handlers are not registered twice.
	/// </summary>
	protected void OnEnable() {
		if (uiItem) {
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
		}
	}
	
	protected void OnDisable() {
		if (uiItem) {
			uiItem.OnDown -= ButtonDown;
			uiItem.OnRelease -= ButtonRelease;
		}
	}
	
	public void ButtonDown() {
		isTouching=true;
	}
	
	public void ButtonRelease() {
		Reset();
		
	}



	public Vector2 GetPosition() {
		return returnPosition;
	}
	
	public bool GetRight() {
		return isRight;
	}
	public bool GetLeft() {
		return isLeft;
	}
	public bool GetDown() {
		return isDown;
	}
	public bool GetUp() {
		return isUp;
	}
	
	public bool IsTouching() {
		return isTouching;
	}
	
	void Reset(){
		isTouching=false;
		// With resetPos false, the handle and returned position stay where they were released, and
		// only the flags clear.
		if(resetPos){
	  		if(handle) handle.localPosition=transform.InverseTransformPoint(renderer.bounds.center)+Vector3.back;
			returnPosition=position=Vector2.zero;
		}
		
		isUp=false;
		isDown=false;
		isRight=false;
		isLeft=false;
	}
	
	public void forceReset(){
		isTouching=false;
		// Unlike Reset, this always recentres the pad and turns input back on.
		acceptInput=true;
	
		if(handle) handle.localPosition=transform.InverseTransformPoint(renderer.bounds.center)+Vector3.back;
		returnPosition=position=Vector2.zero;
		isUp=false;
		isDown=false;
		isRight=false;
		isLeft=false;
	}
	
	public void forceInput(float x,float y){
		if(!acceptInput){
			if(handle){
				Vector3 position=new Vector3(x*renderer.bounds.size.x/2,y*renderer.bounds.size.y/2,-1);
				// Lerping by deltaTime covers only a fraction of the gap each frame, so the handle
				// drifts toward the forced point.
				handle.localPosition=Vector3.Lerp(handle.localPosition,position,Time.deltaTime);
			}
		}
	}
	
	public void Update() {
		if(acceptInput){
			if(isTouching){
				
				if(tk2dUIManager.Instance!=null){
					Camera cam=tk2dUIManager.Instance.GetUICameraForControl(gameObject);
					Vector3 pt=transform.InverseTransformPoint(cam.ScreenToWorldPoint(uiItem.Touch.position));
					pt.z=-1;
					Vector3 pmin=transform.InverseTransformPoint(renderer.bounds.min);
					Vector3 pmax=transform.InverseTransformPoint(renderer.bounds.max);
					if(enableX){
						pt.x=Mathf.Clamp(pt.x,pmin.x,pmax.x);
					}else{
						pt.x=0;
					}
					pt.y=Mathf.Clamp(pt.y,pmin.y,pmax.y);

					
					// Dividing by half the sprite's size maps a local offset to -1..1; with a
					// width of 4, a touch at x = 1 gives 0.5.
					float px=Mathf.Clamp(pt.x/(renderer.bounds.size.x/2),-1,1);
					float py=Mathf.Clamp(pt.y/(renderer.bounds.size.y/2),-1,1);
					
					position.x=px;
					position.y=py;
					
					// Near full vertical deflection, the horizontal part is cut to a tenth, and
					// vice versa; (0.5, 0.9) becomes (0.05, 0.9). If both axes exceed 0.85, x is
					// scaled first, so only x shrinks.
					if (Mathf.Abs(position.y) > 0.85f){
						position.x *= .1f;//prioritize acceleration (up/down)
					}
					if (Mathf.Abs(position.x) > 0.85f){
						position.y *= .1f;
					}
					
					if(handle){
						handle.localPosition=pt;
					}
				
					
					if(invertX){
						position.x=-position.x;
					}
					if(invertY){
						position.y=-position.y;
					}
					
					// The flags are set after inversion, so they follow the inverted directions
					// and use the 0.25 dead zone.
					if(position.x>deadZone){
						isRight=true;
					}else{
						isRight=false;
					}
					if(position.x<-deadZone){
						isLeft=true;
					}else{
						isLeft=false;
					}
					
					if(position.y>deadZone){
						isUp=true;
					}else{
						isUp=false;
					} 
					if(position.y<-deadZone){
						isDown=true;
					}else{
						isDown=false;
					}

					// The returned vector moves toward the raw one at up to 2 units per second, so
					// a full swing from -1 to 1 takes one second.
					returnPosition=Vector2.MoveTowards(returnPosition,position,Time.deltaTime*2f);
					
				}else{
					isTouching=false;
					Reset();
				}
			} else {
				Reset();
			}
		}
	}
}
