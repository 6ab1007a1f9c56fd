/*
 * A shared validation contract, and a language code list whose NONE member is the zero default.
 */
namespace BrataRen.Framework.Core
{
    public interface IValidatable
    {
        bool Validate();
    }

    public enum Language
    {
        NONE,
        
        DE, //German
        EN, //English
        ES, //Spanish
        FR, //French
        IT, //Italian    
        PT_BR, //Brazil
        RU, //Russian    
        TR  //Turkish
    }
}
