/*
 * Runs an upgrade menu through touch gestures. Start copies the current car's atk, def, level and
 * nitro into the four GameManager stuff slots and draws each as a bar string. Taps on objects
 * named by slot digits go to refresh, which spends money, raises a slot and writes all four slots
 * back to the car. Taps on droite or gauche change the page and spin select_menu. While it spins,
 * ready is false, and the tween's completion callback sets it back to true. readybt loads the
 * scene named in level.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class menuboost : MonoBehaviour {

	public int page;
	public int pagecount;
	private GameObject bt_droite;
	private GameObject bt_gauche;
	private GameObject bt_start;
		private EasyFontTextMesh money;
	private EasyFontTextMesh cost;
	private EasyFontTextMesh buy;

	private EasyFontTextMesh nom;
	private EasyFontTextMesh speed;


	GameObject image;

	public AudioSource son;
	public string level;

	public EasyFontTextMesh txt;
	public bool ready =true;
	public bool create=true;
	IEnumerator Start () {
		// The slots must be loaded before the bars below are drawn from them.
		GameManager.me.stuff[0].level=GameManager.me.car[GameManager.me.incar].atk;
		GameManager.me.stuff[1].level=GameManager.me.car[GameManager.me.incar].def;
		GameManager.me.stuff[2].level=GameManager.me.car[GameManager.me.incar].level;
		GameManager.me.stuff[3].level=GameManager.me.car[GameManager.me.incar].nitro;
		EasyFontTextMesh cash=GameObject.Find("cash").GetComponent<EasyFontTextMesh>();
		cash.Text=string.Empty+GameManager.me.money;

		
		for(int i=0;i<=3;i++){

			EasyFontTextMesh info=GameObject.Find("info"+i).GetComponent<EasyFontTextMesh>();
			string bars=string.Empty;
			// The loop runs from 0 to level+1 inclusive, so it draws level+2 bars. For example,
			// level 0 gives "II" and level 3 gives "IIIII".
			for(int inc=0;inc<=GameManager.me.stuff[i].level+1;inc++){
				bars+="I";
			}
			info.Text=bars;
		}

		yield return new WaitForSeconds(0.5f);
		ready=true;
	}
	void LateUpdate(){
		if (ready==false){

		}
	}

	/// <summary>
	/// Lays out nbBt buttons row by row, with colMax per row. With colMax 3 and i=4, the column is
	/// 4%3=1 and the row is 4/3=1 by integer division. So x=bx+largeurBT and y=by-hauteurBT.
	/// </summary>
	void createGridMenu(float largeurBT, float hauteurBT, float nbCol, float nbBt, float bx, float by, float page) {
		//create bt

		int colMax=int.Parse(nbCol.ToString());
		for(int i=0;i<nbBt;i++) {
			//calcule de la position drag avec les col
			//calcule position avec hauteur
			
			
			
			float x=bx+largeurBT*(i%colMax);
			float y=by-hauteurBT*Mathf.RoundToInt(i/colMax);
			
			GameObject addLayer=Instantiate(Resources.Load("BtContainer"), new Vector3(x, y, 0),  Quaternion.identity) as GameObject;
			// Buttons are numbered from page+1. For example, page 0 and i 0 give the name "1".
			float number=i+1+page;
			string buttonName=number.ToString();
				
			addLayer.name=buttonName;
			
			TextMesh[] children = addLayer.GetComponentsInChildren<TextMesh>();
			TextMesh level=null;
			foreach(TextMesh mesh in children){
				if (mesh.gameObject.name.Contains("A_LevelText")) {				
				level=mesh;}
			}
			// These path lookups depend on the clone having just been renamed to buttonName.
			GameObject locked =GameObject.Find(buttonName+"/Locked");
			GameObject stars = GameObject.Find(buttonName+"/Stars");
			locked.SetActive(false);
			level.gameObject.SetActive(true);
			// levelStars is indexed from zero, so button "1" reads entry 0. Stars are hidden when
			// that entry is not positive.
			if (GameManager.me.levelStars[int.Parse(buttonName)-1]>0){
				
			}else{
				stars.SetActive(false);
			}
			// Renaming BtBase to the number makes a touch pick on it report that number.
			GameObject child =GameObject.Find(buttonName+"/BtBase");
			child.name=buttonName;
			level.text=buttonName;
			
			
		}
		
		
	}
	void On_SwipeEnd(Gesture gesture){
		
	}
	void refresh(int slot){
		Debug.Log(GameManager.me.incar+"refresh "+slot);
		// The price grows with the level: cost×(level+1). With cost 100 and level 2, the upgrade
		// costs 300. Level 8 blocks any further purchase.
		if (GameManager.me.money>=GameManager.me.stuff[slot].cost*(GameManager.me.stuff[slot].level+1) && GameManager.me.stuff[slot].level!=8){
			GameManager.me.money-=GameManager.me.stuff[slot].cost*(GameManager.me.stuff[slot].level+1);
			GameManager.me.stuff[slot].level++;
			EasyFontTextMesh info=GameObject.Find("info"+slot).GetComponent<EasyFontTextMesh>();
			string bars=string.Empty;
			for(int inc=0;inc<=GameManager.me.stuff[slot].level+1;inc++){
				bars+="I";
			}
			info.Text=bars;
		}
		// The cash text and the car's stored levels are rewritten even when nothing was bought.
		EasyFontTextMesh cash=GameObject.Find("cash").GetComponent<EasyFontTextMesh>();
		cash.Text=string.Empty+GameManager.me.money+"$";
		GameManager.me.car[GameManager.me.incar].atk=GameManager.me.stuff[0].level;
		GameManager.me.car[GameManager.me.incar].def=GameManager.me.stuff[1].level;
		GameManager.me.car[GameManager.me.incar].level=GameManager.me.stuff[2].level;
		GameManager.me.car[GameManager.me.incar].nitro=GameManager.me.stuff[3].level;
	}
	void On_TouchStart(Gesture gesture){
		Debug.Log(" pick ");
		if (gesture.pickObject!=null){
			// All picks are ignored while a page spin is running.
			if(ready){
				Debug.Log(" pick "+gesture.pickObject.name);

			if (gesture.pickObject.name=="0") {
				refresh(int.Parse(gesture.pickObject.name));
				if (son!=null)son.Play();
			}
			else if (gesture.pickObject.name=="1") {
				refresh(int.Parse(gesture.pickObject.name));
				if (son!=null)son.Play();
				
			}
			else if (gesture.pickObject.name=="2") {
				refresh(int.Parse(gesture.pickObject.name));
				if (son!=null)son.Play();
				
			}
			else if (gesture.pickObject.name=="3") {
				refresh(int.Parse(gesture.pickObject.name));
				if (son!=null)son.Play();
				
			}
			else if (gesture.pickObject.name=="4") {
				refresh(int.Parse(gesture.pickObject.name));
				if (son!=null)son.Play();
				
			}
			else if (gesture.pickObject.name=="5") {
				refresh(int.Parse(gesture.pickObject.name));

			}
			else if (gesture.pickObject.name=="6") {
				refresh(int.Parse(gesture.pickObject.name));
				
			}
			else if (gesture.pickObject.name=="7") {
				refresh(int.Parse(gesture.pickObject.name));

			}

				//droite
				else if (gesture.pickObject.name=="droite") {
					page++;
					ready=false;
					hot();
				}
			
				else if (gesture.pickObject.name=="gauche") {
					page--;
					ready=false;
					hot();
				}
				else if (gesture.pickObject.name=="buy") {
					// In the CarSelect scene, buying marks the car at index page as owned and
					// subtracts that car's cost. In other scenes it subtracts igotlvl[page].
					if(Application.loadedLevelName=="CarSelect"){

					GameManager.me.car[page].igot=true;
					GameManager.me.money-=GameManager.me.car[page].cost;
					}else{
						GameManager.me.money-=GameManager.me.igotlvl[page];
					}
				}
				else if (gesture.pickObject.name=="readybt") {
					if (son!=null)son.Play();
					txt.Text="Loading";
					Application.LoadLevel(level);}

			
		}
		}
	}

	void hot(){

					 GameObject parent=GameObject.Find("select_menu");

					TweenParms par=new TweenParms();
					// The rotation is relative, so each call adds a full 360° turn about y, spread
					// over 1.5 s.
					par.Prop("rotation",new Vector3 (0,360,0),true); 
					par.Ease(EaseType.EaseOutQuart);
					par.OnComplete(readybis);
			
					HOTween.To(parent.transform,1.5f,par);

	}
	void readybis(){
		Debug.Log("read");
		ready=true;
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(1f);
		ready=true;
	}

}
