/*
 * Role genders; None is 0, meaning no gender set.
 */
namespace Game.Dressup
{
    public enum RoleGender
    {
        None,
        Female,
        Male,
        Other,
    }
}
