/*
 * Register response giving a status, a test key, start and end DateTime values, and one Variant.
 */
using System;

namespace BrataRen.Framework.ConfigABTest
{
    public struct RegisterSuccessResponse
    {
        public string status;
        public string test_key;
        public DateTime end_date;
        public DateTime start_date;
        public Variant variants;
    }
}
