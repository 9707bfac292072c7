/*
 * An empty interface: implementing it only adds this type.
 */
namespace Undying
{
    public interface IPartner
    {
    }
}
