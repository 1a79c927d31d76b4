namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 自定义服务项
    /// </summary>
    public class ServiceDIY
    {
    }
}
