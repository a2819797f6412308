/*
 * Records each occupation tier the first time it is reported and adds an occupation plot for it.
 * Once Half or a higher tier arrives, it unlocks the constitution. The reached tiers and the
 * unlock flag are restored from a Save by InitData and written back by Save.
 */
using System.Collections.Generic;

/// <summary>
/// 占领进度: 每达到一个占领段(四分之一、一半、四分之三、全部)登记一次占领剧情;
/// 占领一半后可在市政厅立宪
/// </summary>
public class OccupationMger : Singleton<OccupationMger>
{
    public enum OccupationType
    {
        Idle,
        Quarter,
        Half,
        ThreeQuarters,
        All,
    }

    List<OccupationType> m_listReached = new List<OccupationType>();
    bool m_bConstitution;

    public bool CanStartCreateConstituion
    {
        get { return m_bConstitution; }
    }

    public void InitData(Save loadData)
    {
        m_listReached = new List<OccupationType>();
        m_bConstitution = false;
        if (loadData != null)
        {
            m_listReached.AddRange(loadData.m_listOccupation);
            m_bConstitution = loadData.m_bConstitution;
        }
    }

    public void Save(Save tSave)
    {
        tSave.m_listOccupation = new List<OccupationType>(m_listReached);
        tSave.m_bConstitution = m_bConstitution;
    }

    public void OnSquareOccupationCall(OccupationType type)
    {
        // Idle and repeated tiers are ignored, so each tier adds its plot at most once.
        if (type == OccupationType.Idle || m_listReached.Contains(type))
        {
            return;
        }
        m_listReached.Add(type);
        PlotManager.Instance.AddPlot(new PlotOccupation(0, type));
        // Depends on enum order: Half, ThreeQuarters and All pass the check. The flag makes sure
        // PlotConstitution is created only once, even if several tiers arrive.
        if (type >= OccupationType.Half && !m_bConstitution)
        {
            m_bConstitution = true;
            PlotManager.Instance.CreatePlot<PlotConstitution>(true);
        }
    }
}
