using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// The e-mail module's jobs that the program's start and main window carry: a mail file named
    /// on the command line, and the module's errors in the main window's Mail errors list.
    /// </summary>
    [Collection("program")]
    public class MailStartTests : IClassFixture<StartFixture>
    {
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public MailStartTests()
        {
            // The module's store is the one of this class's user (fixture): the module starts anew, as in a new run.
            typeof(EmailModule.EmailApp).GetField("instance", Any).SetValue(null, null);
        }

        /// <summary>`Gartarel.exe minutes.eml`: after the login the mail shows in the read window.</summary>
        [Fact]
        public void EmlFileOnTheCommandLineOpensInTheReadWindow()
        {
            string eml = Path.Combine(Path.GetTempPath(), "minutes-" + Guid.NewGuid().ToString("N") + ".eml");
            File.WriteAllText(eml, "From: carol@example.org\r\nTo: alice@example.org\r\nSubject: Minutes of the meeting\r\n" +
                "MIME-Version: 1.0\r\nContent-Type: text/plain\r\n\r\nHere are the minutes.\r\n");
            string shown = null;
            int ticks = 0;
            StartTests.RunProgram((login, main) =>
            {
                Form read = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MailDetailReadOnly");
                if (read != null)
                {
                    object view = read.GetType().GetField("mailView1", Any).GetValue(read);
                    shown = ((Control)view.GetType().GetField("lblSubject", Any).GetValue(view)).Text;
                    read.Close();
                }
                else if (main != null && (shown != null || ticks++ > 40))
                    main.Close();
                else if (login != null)
                    StartTests.Enter(login, "alice", "secret");
            }, eml);
            Assert.Equal("Minutes of the meeting", shown);
        }

        /// <summary>
        /// A send error of the module (a refused recipient, as MailSender reports it) goes into the
        /// main window's error list, and the Mail errors item shows.
        /// </summary>
        [Fact]
        public void ModuleSendErrorShowsInMailErrors()
        {
            List<string> errors = null;
            bool visible = false;
            StartTests.RunProgram((login, main) =>
            {
                if (main != null)
                {
                    // The Email page loads the module.
                    object page = main.GetType().GetField("ribbonPageEmail", Any).GetValue(main);
                    ((DevExpress.XtraBars.Ribbon.RibbonControl)main.GetType().GetField("ribbon", Any).GetValue(main)).SelectedPage = (DevExpress.XtraBars.Ribbon.RibbonPage)page;
                    object app = EmailModule.EmailApp.Instance;
                    app.GetType().GetMethod("mailSender_ErrorOccurred", Any).Invoke(app, new object[] { null,
                        new BLL.ModuleBase.StringDataEventArgs("local: send failed\r\nrejected recipients: nob|ody@localhost.localdomain") });
                    errors = new List<string>((List<string>)main.GetType().GetField("errorList", Any).GetValue(main));
                    visible = ((DevExpress.XtraBars.BarItem)main.GetType().GetField("iError", Any).GetValue(main)).Visible;
                    main.Close();
                }
                else if (login != null)
                    StartTests.Enter(login, "alice", "secret");
            });
            Assert.Contains(errors, e => e.Contains("nob|ody@localhost.localdomain"));
            Assert.True(visible);
        }
    }
}
