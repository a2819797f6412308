/// <summary>
/// 可存档的管理器
/// </summary>
public interface IManager
{
    void Init(Save loadData);
    void Save(Save tSave);
}
