/*
 * Collects questions grouped by category; when the form loads, it picks one category at random and
 * builds a group box of radio buttons for each question in that category. Each asked question is
 * remembered with its buttons so the answers can be checked. The OK button sets DialogResult to OK
 * only when every answer is right and to Cancel otherwise, which closes the modal dialog in both
 * cases. Questions must be added before the form is shown, because only OnLoad reads them. With no
 * questions, no controls and no OK button are built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DORSAVEL.XCT.GUI.Project.InternalCommands;

namespace DORSAVEL.XCT.GUI.Project.InternalForms
{
	/// <summary>
	/// The quiz shown before an internal form: one category is picked at random and its questions
	/// are asked; OK closes with OK only when every answer is right.
	/// </summary>
	public class RecaptchaForm : Form, IRecaptcha
	{
		private readonly Dictionary<string, List<QuestionData>> _questions = new Dictionary<string, List<QuestionData>>();
		private readonly List<KeyValuePair<QuestionData, List<RadioButton>>> _asked = new List<KeyValuePair<QuestionData, List<RadioButton>>>();
		private readonly Random _random = new Random();

		public RecaptchaForm()
		{
			Text = "Recaptcha";
			AutoScroll = true;
			ClientSize = new Size(560, 480);
			StartPosition = FormStartPosition.CenterParent;
		}

		public void AddQuestionWithAnswers(string category, string question, string[] answers, int validAnswer)
		{
			List<QuestionData> list;
			// The first question of a category creates its list; questions keep the order they
			// were added in, which is the order they are asked.
			if (!_questions.TryGetValue(category, out list))
				_questions[category] = list = new List<QuestionData>();
			list.Add(new QuestionData(question, answers, validAnswer));
		}

		/// <summary>True when every asked question has its valid answer checked.</summary>
		public bool AllAnswersValid
		{
			// A valid-answer index at or past the number of buttons counts as a wrong answer.
			get { return _asked.All(q => q.Key.ValidAnswer < q.Value.Count && q.Value[q.Key.ValidAnswer].Checked); }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (_questions.Count == 0)
				return;
			// Next(Count) yields 0 to Count-1, so three categories give key index 0, 1 or 2.
			string category = _questions.Keys.ElementAt(_random.Next(_questions.Count));
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };
			panel.Controls.Add(new Label { Text = category, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
			foreach (QuestionData question in _questions[category])
			{
				GroupBox box = new GroupBox { Text = question.Question, Width = 520, AutoSize = true };
				FlowLayoutPanel answers = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
				// The buttons share one inner panel per question, so WinForms lets only one answer
				// per question be checked.
				List<RadioButton> buttons = question.Answers.Select(a => new RadioButton { Text = a, AutoSize = true }).ToList();
				answers.Controls.AddRange(buttons.ToArray());
				box.Controls.Add(answers);
				panel.Controls.Add(box);
				_asked.Add(new KeyValuePair<QuestionData, List<RadioButton>>(question, buttons));
			}
			Button ok = new Button { Text = "OK" };
			// Setting DialogResult on a modal form closes it.
			ok.Click += delegate { DialogResult = AllAnswersValid ? DialogResult.OK : DialogResult.Cancel; };
			panel.Controls.Add(ok);
			Controls.Add(panel);
			AcceptButton = ok;
		}
	}
}
