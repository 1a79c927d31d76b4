namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 子菜单
    /// </summary>
    public class System_Menu
    {
    }
}
