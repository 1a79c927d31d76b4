namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 文件
    /// </summary>
    public class FileModel
    {
    }
}
