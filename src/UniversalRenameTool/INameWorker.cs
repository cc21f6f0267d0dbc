/*
 * Contract for checking whether a name is wanted and replacing it.
 */
namespace UniversalRenameTool {
    public interface INameWorker {
        bool IsWantedName(string name);
        string Replace(string name, string replacer, int count);
    }
}
