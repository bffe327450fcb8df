/*
 * Declares Reflector, a class with only an empty parameterless constructor and no other members.
 */
namespace DataModel
{
    public class Reflector
    {
        public Reflector()
        {
        }
    }
}
