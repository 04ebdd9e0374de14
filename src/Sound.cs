/*
 * Plays music and effects through the Data_Sound record held by Data, which keeps the current
 * track id, on/off switches and volumes.
 */
using UnityEngine;

public class Sound {

	tips_Doja3_sound tDs = new tips_Doja3_sound();
	Data_Sound DS;
	public Sound(Data data){
		DS = data.D_S;
	}
	public void BGM(int id){
		//unity
		if(id != DS.bgmID){
			DS.bgmID = id;
			if(id > -1){
				My.GameData.BGM(Etc.getSoundPath() + "bgm/bgm"+id);
			}
		}
	}
	public void BGM2(int id){
		//unity
		tDs.play(DS.aP[0],DS.bgm[id],DS.bgmOn);
	}
	public void BGM(){
		//unity
		tDs.play(DS.aP[0],DS.bgmOn);
	}
	public void BGMstop(){
		//unity
		tDs.stop(DS.aP[0]);
		DS.bgmID = -1;
	}
	public void SE(int id){
		if(DS.seOn == true){
			My.GameData.SE(Etc.getRootPath() + "se" + id);
		}
	}
	public void volumeBGM(){
		//unity
		tDs.volume(DS.aP[0],DS.bgmVolume);
	}
	public void volumeSE(){
		//unity
		tDs.volume(DS.aP[1],DS.seVolume);
	}
	public void volumeAdd(){
		// With volumeStep 5 the step is 20, so each call goes 0, 20, ... 100, and 120 wraps to 0.
		int step = 100 / DS.volumeStep;
		DS.bgmVolume += step;
		if (DS.bgmVolume > 100) {
			DS.bgmVolume = 0;
		}
		DS.seVolume += step;
		if (DS.seVolume > 100) {
			DS.seVolume = 0;
		}
		volumeBGM ();
		volumeSE ();
	}

	// 引数ステップ
	public void volume (int b, int s){
		int step = 100 / DS.volumeStep;
		DS.bgmVolume = step * b;
		DS.seVolume = step * s;
		tDs.volume(DS.aP[0],b,DS.volumeStep);
		tDs.volume(DS.aP[1],s,DS.volumeStep);
	}
}
