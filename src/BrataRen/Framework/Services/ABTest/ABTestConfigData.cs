/*
 * The service's persisted configuration: when register was last called (epoch seconds, -1 for
 * never) and the tests the user was forced out of whose REJECTED status the server has not yet
 * acknowledged.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.ABTest
{
    public class ABTestConfigData
    {
        public long LastRegisterCalledTimestamp = -1;

        public List<string> ForcedExitButNotNotifiedTestKeyList;
    }
}
