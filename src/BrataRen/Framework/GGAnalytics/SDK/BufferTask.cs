/*
 * Pairs an analytics Event with a BufferTaskType, both set by the constructor and kept in public
 * fields.
 */
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.GGAnalytics.SDK
{
	public class BufferTask
	{
		public BufferTaskType type;
		public Event taskEvent;

		public BufferTask(BufferTaskType i_type, Event i_taskEvent)
		{
			type = i_type;
			taskEvent = i_taskEvent;
		}
	}
}
