namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 菜单功能
    /// </summary>
    public class System_Function
    {
    }
}
