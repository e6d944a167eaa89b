/*
 * Builds an HTML system report about this machine and the program's state, shows it in an embedded
 * browser, and lets the user save or print it. On Load, ShowReport runs GenerateReport, which
 * fills the row buffer section by section through the AddRow helpers. The result is written to
 * SysLog.html in the data folder, and the browser is then pointed at that file. The Html property
 * joins the styled opening, the rows and the closing tags, and both file writes read it. Each
 * section has its own try/catch, so a failing query is logged and leaves a "Skipped entries" row
 * while later sections still run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Diagnostics;
using System.Management;
using EvbeBex.ModelClasses;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using EvbeBex;
using Gartarel.Network;
using Debug = EvbeBex.Debug;

namespace Gartarel
{
    /// <summary>
    /// Report form derived from Office2007Form. The three string fields below are its only report
    /// state.
    /// </summary>
    public class SysReportDialog : Office2007Form
    {

        /// <summary>
        /// Displays the written report file and is the target of the print button.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Wired to speichernToolStripButton_Click, which writes the current Html to a file the
        /// user picks.
        /// </summary>
        private System.Windows.Forms.ToolStripButton speichernToolStripButton;
        /// <summary>
        /// Wired to druckenToolStripButton_Click, which prints the browser's document.
        /// </summary>
        private System.Windows.Forms.ToolStripButton druckenToolStripButton;

        /// <summary>
        /// Starts empty. GenerateReport fills it with the opening html tag, the header, subheader
        /// and content CSS classes used by the row helpers, and the opening table tag.
        /// </summary>
        private string htmlhead = "";
        /// <summary>
        /// Collects table rows from the Add helpers. Neither buffer is ever reset, so each
        /// GenerateReport call appends another full copy; the dialog calls it once, from Load.
        /// </summary>
        private string html = "";
        /// <summary>
        /// Closes the table, body and html opened in htmlhead. It is kept separate so Html can
        /// append it after any number of rows.
        /// </summary>
        private string htmlfoot = "</table></body></html>\n";

        public SysReportDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills htmlhead and the row buffer in a fixed order of sections. Every data row goes
        /// through AddRow or AddMarkupRow. A try around a single row writes a "null: null" row
        /// instead, so one bad value does not drop the rest of its section. No exception leaves
        /// this method; each one ends in the log.
        /// </summary>
        private void GenerateReport()
        {
            try
            {
                

                htmlhead += "<html><style type=\"text/css\">";
                htmlhead += "<!--";
                htmlhead += ".header {";
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;";
                htmlhead += "          font-size: 13pt;";
                htmlhead += "          font-weight: bold;";
                htmlhead += "        }";
                htmlhead += ".subheader {";
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;";
                htmlhead += "          font-size: 11pt;";
                htmlhead += "          font-weight: bold;";
                htmlhead += "        }";
                htmlhead += ".content {";
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;";
                htmlhead += "          font-size: 9pt;";
                htmlhead += "        }";
                htmlhead += "-->";
                htmlhead += "</style><body><table width=100%>\n";
                
                try
                {
                    
                    //Header
                    string ProgYear = Controller.ProductInfo.FullProductName + " (" + System.Reflection.Assembly.GetEntryAssembly().GetName().Version + ")";
                    // The title joins the product name with the entry assembly's version in
                    // parentheses.
                    AddRowHeader(ProgYear + " - System Report");
                    
                    //This Computer

                    AddRowSubHeader("This computer");
                    // Time elapsed since Controller.programStart. TimeSpan prints as
                    // hh:mm:ss.fffffff, so a start 90 minutes ago shows 01:30:00 followed by the
                    // fraction.
                    TimeSpan uptime = DateTime.Now - Controller.programStart;
                    AddRow("System time", DateTime.Now.ToString() + ", Uptime: " + uptime.ToString());
                        // With a known local host, the IP comes from the environment and the name
                        // from a reverse DNS lookup of that IP. A failed lookup throws into the
                        // catch below, so the section ends with "Skipped entries". Without an
                        // environment, only the local machine name is shown.
                        if (Controller.LocalEnvironment != null && Controller.LocalEnvironment.LocalHost != null)
                        {
                            IPAddress outIP = Controller.LocalEnvironment.LocalIPAddress;
                            AddRow("Used IP", outIP.ToString());
                            IPHostEntry oHostInfo = Dns.GetHostEntry(outIP);
                            AddRow("Used Name", oHostInfo.HostName);
                        }
                        else
                        {
                            AddRow("Used IP", "null environment");
                            AddRow("Used Name", Dns.GetHostName());
                        }                            

                    
                   
                }
                catch (Exception e)
                {
                    // Rows added before the failure stay in the report; this row marks where the
                    // section was cut short.
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }


                //Network Adapters
                try
                {
                    // Queries WMI for all adapter configurations. Only those with ipEnabled true
                    // are listed, and only they advance k, so the listed adapters are numbered 1,
                    // 2, 3 without gaps.
                    ManagementClass oMClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    ManagementObjectCollection colMObj = oMClass.GetInstances();

                    int k = 1;

                    foreach (ManagementObject objMO in colMObj)
                    {
                        if ((bool)objMO["ipEnabled"])
                        {
                            // The adapter chosen in the global configuration is recognised only by
                            // an exact Caption match.
                            if (Controller.ConfigGlobal.SelectedNetworkAdapterCaption == (string)objMO["Caption"])
                            {
                                AddRowSubHeader("Network adapter No." + k.ToString() + " (selected)");
                            }
                            else
                            {
                                AddRowSubHeader("Network adapter No." + k.ToString());
                            }

                            // Caption, service name and MAC address go in one comma-separated
                            // value; a missing WMI value joins as empty text.
                            AddRow("Name", objMO["Caption"] + "," + objMO["ServiceName"] + "," + objMO["MACAddress"]);

                            //Collect Info
                            string[] arrIP = (string[])objMO["IPAddress"];
                            string[] arrSubnet = (string[])objMO["IPSubnet"];
                            string[] arrGateway = (string[])objMO["DefaultIPGateway"];
                            string item = "";

                            if (arrGateway != null)
                            {
                                foreach (string sGatway in arrGateway)
                                {
                                    item = item + sGatway + "; ";
                                }
                            }
                            AddRow("Gateways", item);

                            item = "";
                            if (arrIP != null)
                            {
                                foreach (string sIPAddress in arrIP)
                                {
                                    item = item + sIPAddress + "; ";
                                }
                            }
                            AddRow("IP Addresses", item);

                            item = "";
                            if (arrSubnet != null)
                            {
                                foreach (string sSubnet in arrSubnet)
                                {
                                    item = item + sSubnet + "; ";
                                }
                            }
                            AddRow("Subnet masks", item);
                            
                            k++;
                        }
                    }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }                

                //Running processes
                try
                {
                    AddRowSubHeader("Running processes");
                    // Lists every process in the order returned, numbered from 1.
                    Process[] pProcesses = Process.GetProcesses();
                    int i = 1;
                    foreach ( Process p in pProcesses)
                    {
                        try
                        {
                            // Reading ProcessName throws if the process has already exited. The
                            // catch keeps a placeholder row, and i still advances, so later
                            // numbers match the array position.
                            AddRow(i.ToString(), p.ProcessName + ", " + p.Id);
                        }
                        catch {
                            AddRow("null", "null");
                        }
                        i++;

                    }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }
                                

                //Global configuration
                try
                {                    
                    // Each setting has its own try, so a null property (ToString on null) turns
                    // only that row into "null: null".
                    AddRowSubHeader("Global Gartarel configuration");                   

                    try { AddRow("HelloTestPort", Controller.ConfigGlobal.HelloTestPort.ToString()); } catch { AddRow("null", "null");}
                    try { AddRow("HostPrio", Controller.ConfigGlobal.HostPrio.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("InstallationType", Controller.ConfigGlobal.InstallationType.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("LanClientConnectToHostName", Controller.ConfigGlobal.LanClientConnectToHostName); } catch { AddRow("null", "null"); }
                    try { AddRow("LanClientConnectToHostPort", Controller.ConfigGlobal.LanClientConnectToHostPort.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("LanServerListenPort", Controller.ConfigGlobal.LanServerListenPort.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("LanServerSetting", Controller.ConfigGlobal.LanServerSetting.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("MaxRouterHops", Controller.ConfigGlobal.MaxRouterHops.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("MulticastAddress", Controller.ConfigGlobal.MulticastAddress.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("SmtpAccount", Controller.ConfigGlobal.SmtpAccount);} catch { AddRow("null", "null"); }
                    try { AddRow("SmtpHost", Controller.ConfigGlobal.SmtpHost);} catch { AddRow("null", "null"); }
                    try { AddRow("SmtpSettingsValid", Controller.ConfigGlobal.SmtpSettingsValid.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("BackupFolder", Controller.ConfigGlobal.BackupFolder);} catch { AddRow("null", "null"); }
                    try { AddRow("BackupPeriod", Controller.ConfigGlobal.BackupPeriod.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("BackupRingSize", Controller.ConfigGlobal.BackupRingSize.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("DoPeriodicalBackups", Controller.ConfigGlobal.DoPeriodicalBackups.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("Network Checksum", Utilities.CreateNetPassword(Controller.ApplicationSession.NetworkPassword) ); } catch { AddRow("null", "null"); }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }


                //LocalEnvironment
                try
                {
                    AddRowSubHeader("Gartarel local environment");
                    // If LocalEnvironment is null, this line throws after the subheader is
                    // written, sending the whole section to the catch. A null ElectedLanServer
                    // only omits its row.
                    if (Controller.LocalEnvironment.ElectedLanServer != null)
                    {
                        AddRow("ElectedLanServer", Controller.LocalEnvironment.ElectedLanServer.ToString());
                    }
                    try { AddRow("HelloConnectionsAccepted", Controller.LocalEnvironment.HelloConnectionsAccepted.ToString()); } catch { AddRow("null", "null"); }

                    try { AddRow("HelloConnectionsTried", Controller.LocalEnvironment.HelloConnectionsTried.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("helloIntervall", Controller.LocalEnvironment.helloIntervall.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("HelloMessagesReceived", Controller.LocalEnvironment.HelloMessagesReceived.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("HelloMessagesSent", Controller.LocalEnvironment.HelloMessagesSent.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("HighestLanHost", Controller.LocalEnvironment.HighestLanHost.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("IAmLocalServer", Controller.LocalEnvironment.IAmLocalServer.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("LocalHost", Controller.LocalEnvironment.LocalHost.ToString()); } catch { AddRow("null", "null"); }
                    try { AddRow("LocalIPAddress", Controller.LocalEnvironment.LocalIPAddress.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("multicastReceivingPossible", Controller.LocalEnvironment.multicastReceivingPossible.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("MulticastSendingPossible", Controller.LocalEnvironment.MulticastSendingPossible.ToString());} catch { AddRow("null", "null"); }
                    try { AddRow("StartupSessionCompleted", Controller.LocalEnvironment.StartupSessionCompleted.ToString());} catch { AddRow("null", "null"); }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }

                    
                //Hosts
                try
                {
                    int k = 1;
                    // Hosts have no subheader of their own and follow the environment rows. Only
                    // the first entry carries the list name, so labels run "Active Host 1", "2",
                    // "3". Known hosts work the same way after k restarts at 1.
                    foreach (Host host in Controller.LocalEnvironment.ActiveHostsSorted)
                    {
                        // AddMarkupRow is used so <br> can split the value into lines. Every piece
                        // of data is HTML-encoded first, and Convert.ToString turns null
                        // properties into empty strings instead of throwing.
                        try { AddMarkupRow(WebUtility.HtmlEncode((k == 1 ? "Active Host " : "") + k.ToString()), WebUtility.HtmlEncode(host.ToString()) + "<br>Host elected: " + WebUtility.HtmlEncode(Convert.ToString(host.ElectedServer)) + "<br>Host configured: " + WebUtility.HtmlEncode(Convert.ToString(host.ConfiguredServer)) + "<br>Host Acting User: " + WebUtility.HtmlEncode(Convert.ToString(host.ActingUserId))); } catch { AddRow("null", "null");}
                        k++;

                    }

                    k = 1;
                    foreach (Host host in Controller.LocalEnvironment.KnownHosts)
                    {
                        try { AddRow((k == 1 ? "Known Host " : "") + k.ToString(), host.ToString()); } catch { AddRow("null", "null"); }
                        k++;

                    }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }
                    
                //Current state
                try
                {
                    AddRowSubHeader("Current state");                 
                                        
                        
                    try { AddRow("Network State:", Controller.NetworkStatusText); } catch { AddRow("null", "null"); }
                    try { AddRow("Sync State:", Model.Instance.GetSynchronizationStateText()); } catch { AddRow("null", "null"); }
                    // Encoding runs before the newline replacement, so the inserted <br> tags stay
                    // markup while any markup in the statistics text is shown as text.
                    try { AddMarkupRow("Server Statistics", WebUtility.HtmlEncode(Controller.lanServer.StatistikInfo).Replace("\n", "<br>"));} catch { AddRow("null", "null"); }

                    
                    
                    
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }

                //Users in Model
                try
                {

                    AddRowSubHeader("Gartarel users");
                    int i = 1;
                    
                    
                    // The label is the user's ToString and the value is its ItemId plus flags. The
                    // acting user is found by comparing with == against the session's ActingUser.
                    foreach (User u in Model.Instance.Users.Values)
                    {
                        try { AddRow(u.ToString(), u.ItemId + (u.Deleted ? " (deleted)" : "") + (u == Controller.ApplicationSession.ActingUser ? " (ActingUser)" : "" )); } catch { AddRow("null", "null"); }
                        i++;
                    }

                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }

                
                //Product Info
                try
                {
                    AddRowSubHeader("Product info");
                    // Unlike other sections, a failed row here keeps its field name and shows only
                    // "null" as its value.
                    try { AddRow("Full Product Name", Controller.ProductInfo.FullProductName); } catch { AddRow("Full Product Name", "null"); }
                    try { AddRow("DaysRemaining", Controller.ProductInfo.DaysRemaining.ToString()); } catch { AddRow("DaysRemaining", "null"); }
                    try { AddRow("DefaultCulture", Controller.ProductInfo.DefaultCulture.ToString()); } catch { AddRow("DefaultCulture", "null"); }
                    try { AddRow("EffectiveLicenses", Controller.ProductInfo.EffectiveLicenses.ToString()); } catch { AddRow("EffectiveLicenses", "null"); }
                    try { AddRow("Expired", Controller.ProductInfo.Expired.ToString()); } catch { AddRow("Expired", "null"); }
                    try { AddRow("HolidaysUrl", Controller.ProductInfo.HolidaysUrl.ToString()); } catch { AddRow("HolidaysUrl", "null"); }
                    try { AddRow("productVariant", Controller.ProductInfo.productVariant.ToString()); } catch { AddRow("productVariant", "null"); }
                    try { AddRow("purchaseDate", Controller.ProductInfo.purchaseDate.ToString()); } catch { AddRow("purchaseDate", "null"); }
                    try { AddRow("updateableUntil", Controller.ProductInfo.updateableUntil.ToString()); } catch { AddRow("updateableUntil", "null"); }
                    // The row is written only when registrationName is neither null nor empty.
                    if (!string.IsNullOrEmpty(Controller.ProductInfo.registrationName))
                    {
                        try { AddRow("registrationName", Controller.ProductInfo.registrationName.ToString()); } catch { AddRow("registrationName", "null"); }
                    }
                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }


                //Network Browser
                try
                {
                    AddRowSubHeader("Network");
                    // Each computer name from NetworkBrowser becomes a numbered row. An exception
                    // from the enumeration ends the section with "Skipped entries".
                    BLL.Utilities.NetworkBrowser computerBrowser = new BLL.Utilities.NetworkBrowser();
                    int l = 1;
                    foreach (string item in computerBrowser.getNetworkComputers())
                    {
                        try { AddRow(l.ToString(), item); } catch { AddRow("null", "null"); }
                        l++;
                    }

                }
                catch (Exception e)
                {
                    AddRow("Skipped entries", "See log file");
                    Debug.WriteLogLine(e);
                }


            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
            

        }

        /// <summary>
        /// Runs from Load. It builds the report, overwrites SysLog.html in Controller.dataBasedir,
        /// then loads that file into the browser. The write uses a backslash path and the URL uses
        /// a forward slash; both name the same file. The write must finish before Url is set, since
        /// the browser reads the file.
        /// </summary>
        private void ShowReport()
        {

            GenerateReport();
            string file = Controller.dataBasedir + @"\SysLog.html";
            WriteHtmlToFile(file);
            string url = "file:///" + Controller.dataBasedir + "/SysLog.html";
            webBrowser1.Url = new System.Uri(url);          

        }


        private void WriteHtmlToFile(String file)
        {
            // The second argument false overwrites any existing file instead of appending. The
            // text is written in the system's default code page.
            StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default);
            sw.Write(this.Html);
            sw.Flush();
            sw.Close();
        }
        

        /// <summary>
        /// Title row spanning both columns in the header style; the text is HTML-encoded.
        /// </summary>
        private void AddRowHeader(string itemName)
        {
            html += "<tr>";
            html += "<td colspan=2 class=header>";
            html += WebUtility.HtmlEncode(itemName);
            html += "</td>";
            html += "</tr>\n";
        }

        /// <summary>
        /// Section title, with a spacer row written before it so sections stand apart.
        /// </summary>
        private void AddRowSubHeader(string itemName)
        {
            AddEmptyRow();
            html += "<tr>";
            html += "<td colspan=2 class=subheader>";
            html += WebUtility.HtmlEncode(itemName);
            html += "</td>";
            html += "</tr>\n";
        }

        private void AddEmptyRow()
        {
            html += "<tr>";
            html += "<td colspan=2>";
            html += "&nbsp;";
            html += "</td>";
            html += "</tr>\n";
        }

        /// <summary>
        /// Encodes both label and value, so plain text containing &lt;, &gt; or &amp; shows as
        /// typed. Use AddMarkupRow only with values that are already encoded.
        /// </summary>
        private void AddRow(string itemName, string itemInfo)
        {
            AddMarkupRow(WebUtility.HtmlEncode(itemName), WebUtility.HtmlEncode(itemInfo));
        }

        /// <summary>
        /// Writes a two-column row: the right-aligned label followed by ":&amp;nbsp;", then the
        /// value cell. Both arguments are inserted as given, so callers must encode any data in
        /// them.
        /// </summary>
        private void AddMarkupRow(string itemNameHtml, string itemInfoHtml)
        {
            html += "<tr>";
            html += "<td align=right valign=top class=content>";
            html += itemNameHtml + ":&nbsp;";
            html += "</td>";
            html += "<td align class=content>";
            html += itemInfoHtml;
            html += "</td>";
            html += "</tr>\n";
        }


        /// <summary>
        /// Returns the whole document as built so far. WriteHtmlToFile reads it, so a later save
        /// writes the report built at load, not a fresh one.
        /// </summary>
        public string Html
        {
            get
            {
                return htmlhead + html + htmlfoot;                
            }
        }



        /// <summary>
        /// Lays out the form. The browser fills the content panel of a ToolStripContainer that
        /// fills the form, and the toolstrip with the two image-only buttons sits in the
        /// container's left panel. Load is hooked to SysReportDialog_Load, which starts the report.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gartarel.SysReportDialog));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.speichernToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.druckenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(899, 506);
            this.webBrowser1.TabIndex = 0;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.webBrowser1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(899, 506);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(923, 506);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernToolStripButton,
            this.druckenToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(24, 57);
            this.toolStrip1.TabIndex = 0;
            // 
            // speichernToolStripButton
            // 
            this.speichernToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.speichernToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("speichernToolStripButton.Image")));
            this.speichernToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.speichernToolStripButton.Name = "speichernToolStripButton";
            this.speichernToolStripButton.Size = new System.Drawing.Size(22, 20);
            this.speichernToolStripButton.Text = "&Speichern";
            this.speichernToolStripButton.Click += new System.EventHandler(this.speichernToolStripButton_Click);
            // 
            // druckenToolStripButton
            // 
            this.druckenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.druckenToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("druckenToolStripButton.Image")));
            this.druckenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.druckenToolStripButton.Name = "druckenToolStripButton";
            this.druckenToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.druckenToolStripButton.Text = "&Drucken";
            this.druckenToolStripButton.Click += new System.EventHandler(this.druckenToolStripButton_Click);
            // 
            // SysReportDialog
            // 
            this.ClientSize = new System.Drawing.Size(923, 506);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SysReportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Gartarel System Report";
            this.Load += new System.EventHandler(this.SysReportDialog_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            

        }

        /// <summary>
        /// The whole report is built here on the UI thread, so WMI, DNS and network browsing all
        /// run before the dialog can respond.
        /// </summary>
        private void SysReportDialog_Load(object sender, EventArgs e)
        {
            this.ShowReport();
        }

        #region ToolStripItems Variables

        private void speichernToolStripButton_Click(object sender, EventArgs e)
        {

            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                saveFileDialog1.AddExtension = true;
                saveFileDialog1.DefaultExt = ".html";

                if (Controller.LocalEnvironment != null)
                {
                    saveFileDialog1.FileName = "GartarelReport_" + Controller.LocalEnvironment.LocalIPAddress.ToString().Replace(".", "_") + ".html";
                }
                else if (Controller.networkHardware != null && Controller.networkHardware.GetFirstIP() != null)
                {
                    saveFileDialog1.FileName = "GartarelReport_" + Controller.networkHardware.GetFirstIP().ToString().Replace(".", "_") + ".html";
                }
                else
                {
                    saveFileDialog1.FileName = "GartarelReport_NOIP.html";
                }


                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    WriteHtmlToFile(saveFileDialog1.FileName);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        /// <summary>
        /// Prints the document the browser currently shows, the report loaded at startup.
        /// </summary>
        private void druckenToolStripButton_Click(object sender, EventArgs e)
        {
            webBrowser1.Print();
        }

        #endregion

    }
}
