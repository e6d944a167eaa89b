/*
 * Declares the Program class in the SFClient namespace; it has no members.
 */
namespace SFClient
{
    class Program
    {

    }
}
