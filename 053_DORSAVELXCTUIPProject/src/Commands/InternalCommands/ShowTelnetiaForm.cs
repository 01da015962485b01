/*
 * Runs as a menu command that first fills a quiz dialog with multiple-choice questions and shows
 * it modally, then opens a device form modally. Both forms are created through SAF.New from string
 * keys and used only through the IRecaptcha and IDeviceForm interfaces. Every question is added
 * before the first ShowDialog call, so the dialog already holds all three groups when it opens.
 * The device form is created only after the quiz dialog has closed. The UI-update hook is empty.
 */
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.GUI.Project.InternalCommands;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.UIP.Project.Commands.InternalCommands
{
    /// <summary>
    /// Implements both IMenuCommand and ICommand. It keeps no fields, so every Run call builds new
    /// form instances and adds the whole question set again.
    /// </summary>
    public class ShowTelnetiaForm : IMenuCommand, ICommand
    {
        /// <summary>
        /// Works strictly in order: create the quiz, add 34 questions, block on the quiz dialog,
        /// then create and block on the device form. The ShowDialog result is not read, so nothing
        /// from the quiz is passed to the device form.
        /// </summary>
        public void Run()
        {
            // The string key selects which implementation SAF.New returns. The result is used only
            // through IRecaptcha.
            IRecaptcha recaptcha = SAF.New<IRecaptcha>("XCT.GUI.RecaptchaForm");

            //Weißbier
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Hefeweizen gibt es namentlich gesehen nicht?", new string[] { "Malteser", "Kartäuser", "ZisterZienser", "Kapuziner" }, 2);
            // Each call passes a group label, the question text, an answer array and a zero-based
            // position into that array. Checked call by call, the position always lies inside the
            // array. For example, the call just above passes 2 with four answers, which points to
            // "ZisterZienser". All 15 questions in this group have exactly four answers.
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Hefeweizen gibt es namentlich gesehen?", new string[] { "Flensburger", "Sylter", "Juister", "Borkumer" }, 0);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Weißbier ist eigentlich kein Weißbier?", new string[] { "Helles Weißbier", "Berliner Weisse", "Dunkles Weißbier", "Hefestarkbier" }, 1);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Weißbier hat den höchsten Alkoholgehalt?", new string[] { "Franziskaner", "Schöfferhofer", "Erdinger", "Paulaner" }, 3);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welcher Brauerei bietet die meisten Weißbiere an?", new string[] { "Paulaner", "Schöfferhofer", "Schneider", "Hacker-Pschorr" }, 2);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Weißbier kommt nicht aus Baden-Württemberg?", new string[] { "Blank", "Kesselring", "Hochdorfer", "Haller Löwenbräu" }, 1);
            recaptcha.AddQuestionWithAnswers("Weißbier", "In welchem Bundesland gibt es die meisten Weißbiere?", new string[] { "Bayern", "Hessen", "Niedersachsen", "Baden-Württemberg" }, 0);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Wenn ich eine Russ bestell, bekomme ich Weißbier mit...?", new string[] { "Cola", "Zitronenlimo", "Bananensaft", "Wodka" }, 1);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Weißbier ist kein  Discountbier?", new string[] { "Grafenwalder", "Falkenfelser", "Adelskronen", "Schönbrunner" }, 3);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Weißbier gibt's nur vom Fass?", new string[] { "Kloster Kreuzberg", "Kloster Ettal", "Kloster Irseer", "Kloster Scheyern" }, 0);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welche Brauerei verkauft nur Weißbiere?", new string[] { "Paulaner", "Erdinger", "Münchner HB", "Hacker-Pschorr" }, 1);
            // Position 0 points to the first entry, "Schorschbock 57%". All four answers here
            // share the "57%" suffix.
            recaptcha.AddQuestionWithAnswers("Weißbier", "Wie heißt das stärkste Weißbier der Welt?", new string[] { "Schorschbock 57%", "Schneider Eisweizenbock 57%", "Unertl Spezialbock 57%", "Paulaner Weißbier Limited 57%" }, 0);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Welches Bier wird nicht bei Dinkelacker gebraut?", new string[] { "Wulle", "Haigerlocher", "Sanwald", "Malteser" }, 3);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Ein typisches Münchner Gericht ist Weißwurst mit...?", new string[] { "scharfen Senf und Weißbier", "Grießnoggerln und Schwammerln", "süßem Senf, Brezn und Weißbier", "Germknödel" }, 2);
            recaptcha.AddQuestionWithAnswers("Weißbier", "Was heißt, eine Weißwurst zu zuzeln? Die Weißwurst wird...?", new string[] { "in Hälfte geschnitten und ohne Darm gegessen", "in die Hand genommen, Darm abgezogen und auf einen Teller mit süßem Senf gelegt", "in die Hand genommen und mit dem Mund aus dem Darm gezogen", "mit Darm gegessen" }, 2);

            //Fechten
            recaptcha.AddQuestionWithAnswers("Fechten", "Wo geht das Gefecht nach einem ungültigen Treffer weiter?", new string[] { "An der Stelle wo der Angriff begonnen hat", "An der Startlinie", "Der Obmann entscheidet wo es weiter geht" }, 0);
            // The 11 questions in this group have three to five answers each, so the answer count
            // differs from question to question. The Rimesse question below has five answers, and
            // its position 0 points to the first one.
            recaptcha.AddQuestionWithAnswers("Fechten", "Wie muss man dem Kampfrichter anzeigen, dass eine Kampfunterbrechung erwünscht wird?", new string[] { "Laut rufen", "Maske abnehmen", "Die freie Hand heben", "Auf den Boden stoßen" }, 2);
            recaptcha.AddQuestionWithAnswers("Fechten", "Wie weit stehen die Fechter in der weiten Mensur auseinander?", new string[] { "Eine Armstreckung", "Einen Ausfall", "	Schritt-vor-Ausfall" }, 2);
            recaptcha.AddQuestionWithAnswers("Fechten", "Wie weit auseinander müssen sich die Fechter nach einem ungültigen Treffer aufstellen?", new string[] { "5 Meter", "Mittlere Mensur", "Die Klingen dürfen sich nicht überkreuzen, wenn beide in Fechtstellung stehen und den Arm strecken" }, 2);
            // This is the only call with five answers. The position passed is 0.
            recaptcha.AddQuestionWithAnswers("Fechten", "Was ist eine Rimesse?", new string[] { "Eine einfache, schnelle Fortführung eines Angriffs, der nicht direkt getroffen hat", "Klingenschlag", "Ein vorgetäuschter Angriff", "Umgehung (Umgehungsbewegung der gegnerischen Waffe um deren Glocke)", "Der einfachste Angriff, den es gibt: Treffen durch Armstreckung" }, 0);
            recaptcha.AddQuestionWithAnswers("Fechten", "Was wird vor jedem Gefecht vom Kampfrichter geprüft?", new string[] { "Die Waffe", "Der Fechtpass", "Die Gesundheit" }, 0);
            recaptcha.AddQuestionWithAnswers("Fechten", "Wie weit stehen die Fechter in der mittleren Mensur auseinander?", new string[] { "Eine Armstreckung", "Einen Ausfall", "Schritt-vor-Ausfall" }, 1);
            recaptcha.AddQuestionWithAnswers("Fechten", "Wie viele gelbe Karten kann man pro Gefecht erhalten?", new string[] { "Drei, danach erfolgt die Disqualifikation", "Eine, danach folgt mindestens die rote Karte", "In Gefechten gar nicht", "	Beliebig viele" }, 1);
            recaptcha.AddQuestionWithAnswers("Fechten", "Was ist die Trefferfläche beim Degen?", new string[] { "Ganzer Körper", "Nur Oberkörper", "Nur Beine und Arme" }, 0);
            recaptcha.AddQuestionWithAnswers("Fechten", "Was müssen Fechter vor und nach dem Gefecht immer machen?", new string[] { "Fechtgruß", "Hand geben", "Eine Verbeugung" }, 0);
            recaptcha.AddQuestionWithAnswers("Fechten", "Das Florett ist eine…", new string[] { "...Hiebwaffe", "...Stoßwaffe", "...Parierwaffe" }, 1);

            //Motorrad
            recaptcha.AddQuestionWithAnswers("Motorrad", "Für welchen Motor sind Harley Davidson Motorräder bekannt?", new string[] { "V-2", "R-3", "V-4", "R-4 Crossplane" }, 0);
            // The 8 questions in this group are added after the earlier groups, in the same call
            // pattern. The call above passes 0 with four answers, which points to "V-2".
            recaptcha.AddQuestionWithAnswers("Motorrad", "Wodurch entsteht der typische Klang von Harely Davidson Motoren?", new string[] { "Zufällige Zündreihenfolge", "Zweitakter", "Asymetrische Zündwinkel" }, 2);
            recaptcha.AddQuestionWithAnswers("Motorrad", "Woher kommt der Spitzname HOG für Halrey Davidson Motorräder?", new string[] { "Marketing: Harley Owners Group", "Das Maskotchen des ersten Rennteams war ein Schwein", "Motorradgangs die sich wie Schweien aufgeführt haben" }, 1);
            recaptcha.AddQuestionWithAnswers("Motorrad", "Was verkauft Harley Davidson noch sehr erfolgreich neben Motorrädern?", new string[] { "Fahrräder", "Bekleidung", "Campingzubehör" }, 1);
            recaptcha.AddQuestionWithAnswers("Motorrad", "Welches Harley Davidson Modell wurde am längsten gebaut? Von 1932 bis 1973.", new string[] { "WL Flathead Baureihe, die im 2. Weltkrieg auch von der US Army als WLA Varriante verwendet wurde", "Das 3-Rädrige Servi-Car, was bei Lieferdiensten sehr beliebt war", "Model E Knucklehead Baureihe, die bsi heute bei Sammlern zu den beliebsten gehört" }, 1);
            recaptcha.AddQuestionWithAnswers("Motorrad", "Wie heißt das erste Elektro Motorrad von Halrey Davidson?", new string[] { "Static Charge", "Electric Glide", "Livewire" }, 2);
            // Position 3 is the last index of this four-item array and points to "Financial
            // Services".
            recaptcha.AddQuestionWithAnswers("Motorrad", "Wie heißt die Tochter Firma der Harley Davidson Motor Company? Harley Davidson ...", new string[] { "Tours", "Travel Agency", "Engeneering", "Financial Services" }, 3);
            recaptcha.AddQuestionWithAnswers("Motorrad", "Wann wurde Harely Davidson gegründet?", new string[] { "1903", "1909", "1923", "1969" }, 0);
            
            // This call blocks until the quiz dialog closes. Because it comes after every
            // AddQuestionWithAnswers call, the dialog opens with all three groups loaded.
            recaptcha.ShowDialog();

            // The device form is created only once the quiz dialog has returned, so it never
            // exists while the quiz is open.
            IDeviceForm telnetiaForm = SAF.New<IDeviceForm>("XCT.GUI.TelnetiaForm");
            // This second modal call also blocks, so Run returns only after the device form is
            // closed.
            telnetiaForm.ShowDialog();
        }

        /// <summary>
        /// The body is empty, so the menu item's state is never changed by this command.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext context)
        {
        }
    }
}
