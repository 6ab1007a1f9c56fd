/*
 * Callers check CanRequestTest, call RequestTest with a completion callback, then read the
 * nullable activeTest; OnEnterTest reports each test entered.
 */
using System;

namespace BrataRen.Framework.Services.ABTesting
{
    public delegate void TestEntryHandler(GABTest test);
    public delegate bool TestEntryChecker();

    public interface IABTesting : IProvider
    {
        event TestEntryHandler OnEnterTest;
        GABTest? activeTest { get; }
        bool hasActiveTest { get; }
        bool CanRequestTest();
        void RequestTest(Action completionCallback);
    }
}
