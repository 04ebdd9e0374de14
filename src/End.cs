/*
 * Saves the volume settings and quits the application when exe runs.
 */
using UnityEngine;

public class End : commonMain
{
    GameData gD;


    public End(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv,GameData gd)
        : base(s,d,gr,k,cv)
    {
        this.gD = gd;
    }

    public void exe()
    {
        //【音量保存】
        int volumeBaseStep = 100 / data.D_S.volumeStep;
        // Volumes are stored as step counts: with volumeStep 10 the base is 10, so a bgmVolume of
        // 70 saves 7.
        data.D_SP.op[0] = data.D_S.bgmVolume / volumeBaseStep;
        data.D_SP.op[1] = data.D_S.seVolume / volumeBaseStep;
        data.D_SP.write(1);
        Application.Quit();
    }

}
