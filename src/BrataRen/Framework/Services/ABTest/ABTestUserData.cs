/*
 * The user's A/B state: the test instance the user is in (null when none) and the tests the user
 * has left.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.ABTest
{
    public class ABTestUserData
    {
        public ABTestInstanceData currentInstance;

        public List<ABTestInstanceHistoryData> historyData;
    }
}
