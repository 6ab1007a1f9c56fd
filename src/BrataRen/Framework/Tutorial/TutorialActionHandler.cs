/*
 * Interface with a single Handle method that receives an action id string and a TutorialStep.
 */
namespace BrataRen.Framework.Tutorial
{
	public interface TutorialActionHandler
	{
		void Handle(string actionId, BrataRen.Framework.Tutorial.TutorialStep step);
	}
}
