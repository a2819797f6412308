/*
 * A church-style leader post registered under the bar mission type.
 */
using UnityEngine;

[System.Serializable]
public class MissionPostBar : MissionPostChurch
{
    public  MissionPostBar()
        : base(MissionType.MissionType_PostBar)
    {
    }
}
