/*
 * On Start, makes a one-time change to the save. If sel_stage is not "0" and PlayerPrefs lacks
 * "errorsave1", it compares the unlocked level count with 3 × (stage − 1) for stages 1–7. On a
 * match it raises the count by one and sets the flag. For example, stage 3 with lvls_unlck 6
 * becomes 7. The flag is set only on a match, so saves that match no branch are checked again on
 * every launch.
 */
using UnityEngine;

public class errorsave : MonoBehaviour {

	void Start () {
		// The flag's value is never read; only whether the key exists matters.
		if(SavingManager.getDecData(0,"sel_stage") != "0" && !PlayerPrefs.HasKey("errorsave1")) {
			
			if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==1 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==0) {
				SavingManager.setData(6,"lvls_unlck", 1+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==2 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==3) {
				SavingManager.setData(6,"lvls_unlck", 4+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==3 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==6) {
				SavingManager.setData(6,"lvls_unlck", 7+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==4 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==9) {
				SavingManager.setData(6,"lvls_unlck", 10+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==5 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==12) {
				SavingManager.setData(6,"lvls_unlck", 13+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==6 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==15) {
				SavingManager.setData(6,"lvls_unlck", 16+"");
				PlayerPrefs.SetInt("errorsave1",0);
				
			} else if(intParse.ParseFast(SavingManager.getDecData(0,"sel_stage"))==7 && intParse.ParseFast(SavingManager.getData(6,"lvls_unlck"))==18) {
				SavingManager.setData(6,"lvls_unlck", 19+"");
				PlayerPrefs.SetInt("errorsave1",0);
			}
			
			// Runs whenever the outer check passes, even if no branch changed anything.
			SavingManager.saveData();
		}
	}
}
