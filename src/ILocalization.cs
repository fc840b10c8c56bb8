/*
 * Declares a string-keyed string lookup, filled by Add and emptied by Clear.
 */
namespace Mars
{
    public interface ILocalization
    {
        string this[string key] { get; }

        void Clear();

        void Add(string key, string value);
    }
}
