using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project.InternalCommands
{
  //! Interface to the quiz form (SAF XCT.GUI.RecaptchaForm) shown before an internal form
  public interface IRecaptcha
  {
    /// <summary>
    /// Adds a question of a category; validAnswer is the index of the right answer in answers.
    /// </summary>
    void AddQuestionWithAnswers(string category, string question, string[] answers, int validAnswer);
    DialogResult ShowDialog();
  }
}
