/*
 * Sub-context definition that is initialised, then validated, with the reason for a failed
 * validation returned through the out string.
 */
namespace BrataRen.Framework.Context
{
    public interface ISubContextDef
    {
        void Init();

        bool Validate(out string i_notValidatedReason);
    }
}
