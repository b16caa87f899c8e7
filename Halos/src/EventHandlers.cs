/*
 * Delegate types for events that carry a string or a single character.
 */
namespace Halos
{
    public delegate void StringEventHandler(object sender, string s);

    public delegate void CharEventHandler(object sender, char ch);
}
