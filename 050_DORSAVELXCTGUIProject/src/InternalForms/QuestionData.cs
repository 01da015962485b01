/*
 * Holds a question's text, its answer strings and an integer ValidAnswer, all set by the
 * constructor and writable afterwards.
 */
namespace DORSAVEL.XCT.GUI.Project.InternalForms
{
	internal class QuestionData
	{
		public string Question { get; set; }
		public string[] Answers { get; set; }

		public int ValidAnswer { get; set; }

		public QuestionData(string question, string[] answers, int validAnswer)
		{
			Question = question;
			Answers = answers;
			ValidAnswer = validAnswer;
		}
	}
}
