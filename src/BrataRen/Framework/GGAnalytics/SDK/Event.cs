/*
 * Plain data holder for one analytics event, filled field by field by EventFactory.CreateEvent.
 */
using BrataRen.Framework.Services.Analytics;
using System.Collections.Generic;

namespace BrataRen.Framework.GGAnalytics.SDK
{
	public class Event
	{
		public long t;
		public string u;
		public string a;
		public string e;
		public Dictionary<string, string> s;
		public Dictionary<string, string> d;
		public Dictionary<string, string> p;
	}
}
