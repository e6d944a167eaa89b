/*
 * Builds a diagnostic report of the local machine and the running application, as HTML and as
 * plain text, and shows it in a form. On Load the form calls ShowReport. ShowReport runs
 * GenerateReport, writes the page to SysLog.html in App.DataDir and points the embedded browser at
 * that file. GenerateReport collects each section and passes every value through the AddRow
 * helpers, which append table rows to one shared string and plain lines to another. The Html
 * property joins the style header, the rows and the closing tags; the on-disk file and the save
 * button both write that text, and the second toolbar button launches LogCreator.exe.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Diagnostics;
using System.Net;
using BLL.Config;
using BLL.Trace;
using BLL.Management;
using System.Text;
using DevExpress.Utils;
using System.IO;
using System.Management;
using Microsoft.Win32;

namespace BLL
{
	/// <summary>
	/// A form whose report lives in three string fields: htmlhead, html and txt. Only
	/// GenerateReport and the Add* helpers write to them, and they only ever grow, so their content
	/// reflects every GenerateReport call made on this instance.
	/// </summary>
	public class SystemReportView : DevExpress.XtraEditors.XtraForm
	{
		#region AdapterAddress Declarations
		/// <summary>
		/// Managed mirror of the native adapter-address header. Sequential layout makes
		/// PtrToStructure read the fields in declared order, so the order and sizes of these fields
		/// set every offset that is read, and reordering them shifts all later fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)] 
		internal class IP_Adapter_Addresses
		{ 
			public uint Length;
			public uint IfIndex;
			/// <summary>
			/// Pointer to the next adapter in the native linked list; the adapter loop follows it
			/// until it reads IntPtr.Zero.
			/// </summary>
			public IntPtr Next; 
			/// <summary>
			/// Read as an ANSI string, then used as a registry subkey name under the Tcpip
			/// Interfaces key.
			/// </summary>
			public IntPtr AdapterName; 
			public IntPtr FirstUnicastAddress;
			public IntPtr firstanycastaddress; 
			public IntPtr firstmulticastaddress; 
			public IntPtr firstdnsserveraddress; 
			public IntPtr DnsSuffix;  
			public IntPtr Description;  
			/// <summary>
			/// Read with PtrToStringAuto and shown as the adapter's display name.
			/// </summary>
			public IntPtr FriendlyName;
			/// <summary>
			/// Six bytes stored inline in the structure; the MAC formatting loop reads exactly
			/// these six, whatever PhysicalAddressLength says.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
			public byte[] PhysicalAddress;  
			public uint PhysicalAddressLength;
			public ulong Flags;
			public uint MTU;
			public uint IfType; 
			public uint OperationalStatus; 
			public uint Ipv6IfIndex; 
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)] 
			public uint[] ZoneIndices;
			public IntPtr FirstPrefix; 
		}  

		/// <summary>
		/// The caller passes a buffer and its size by reference; when the buffer is too small, the
		/// function writes the required size back into pOutBufLen, and GenerateReport uses that to
		/// retry.
		/// </summary>
		[DllImport("Iphlpapi.dll", EntryPoint="GetAdaptersAddresses")]
		public static extern uint GetAdaptersAddresses(
			uint Family, 
			uint flags, 
			IntPtr Reserved, 
			IntPtr PAdaptersAddresses, 
			ref uint pOutBufLen 
			); 
		#endregion

        /// <summary>
        /// Receives the style block and the opening body and table tags during GenerateReport;
        /// empty until then.
        /// </summary>
        private string htmlhead = "";
        
        /// <summary>
        /// Table rows appended by AddRowHeader, AddRowSubHeader, AddEmptyRow and AddRow, in the
        /// order GenerateReport calls them.
        /// </summary>
        private string html = "";
        
		/// <summary>
		/// Closes the table, body and html elements opened at the end of htmlhead.
		/// </summary>
		private string htmlfoot = "</table></body></html>\n";
        
		/// <summary>
		/// Set from the DNS host name during GenerateReport and used as the default file name in
		/// the save dialog, so it is empty before a report is generated.
		/// </summary>
		private string hostname = "";

		/// <summary>
		/// Plain-text copy written only by AddRow, so headers, subheaders and spacer rows do not
		/// appear in it.
		/// </summary>
		private string txt = "";

		/// <summary>
		/// Returns only the accumulated rows, without the style header or closing tags; the Html
		/// property gives the full page.
		/// </summary>
		public string get_html()
		{
			return html;
		}
		public string get_txt()
		{
			return txt;
		}

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private BarButtonItem barButtonItem2;

		/// <summary>
		/// Only builds the controls; the report itself is produced when the Load event fires.
		/// </summary>
		public SystemReportView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Wired to Load in InitializeComponent, so the report is generated and displayed once the
		/// form first loads.
		/// </summary>
		private void SystemReportView_Load(object sender, EventArgs e)
		{
			ShowReport();
		}

        /// <summary>
        /// Each section sits in its own try block: a failure adds a "Skipped entries" row, logs the
        /// exception and moves on to the next section. Code outside those blocks falls through to
        /// the enclosing catch, which ends the report at that point.
        /// </summary>
        public void GenerateReport()
        {
            try
            {
                htmlhead += "<html><style type=\"text/css\">" ;
                htmlhead += "<!--" ;
                htmlhead += ".header {" ;
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;" ;
                htmlhead += "          font-size: 13pt;" ;
                htmlhead += "          font-weight: bold;" ;
                htmlhead += "        }" ;
                htmlhead += ".subheader {" ;
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;" ;
                htmlhead += "          font-size: 11pt;" ;
                htmlhead += "          font-weight: bold;" ;
                htmlhead += "        }" ;
                htmlhead += ".content {" ;
                htmlhead += "          font-family: Arial, Helvetica, sans-serif;" ;
                htmlhead += "          font-size: 9pt;" ;
                htmlhead += "        }" ;
                htmlhead += "-->" ;
                htmlhead += "</style><body><table width=100%>\n" ;

                try
                {
                    Info info = Info.Instance;
                    Product product = info.GetProductByDef( ProductDefs.Gartarel );

                    AddRowHeader( "System Report" );

                    AddRowHeader( Constants.IdentificationString );

                    AddRowSubHeader( "This computer" );

                    // Local clock time converted to UTC, next to the time returned by the
                    // networking helper, so the two can be compared.
                    AddRow( "System time (UTC)", System.DateTime.Now.ToUniversalTime().ToString() );
                    // Appending "" turns the result into a string; a null result becomes an empty
                    // cell.
                    AddRow( "Official time (UTC)", Utilities.Networking.GetOfficialTime() + "" );

                    AddRow( "Used Name", System.Net.Dns.GetHostName() );
                    // Stored separately so the save button can offer "<host>.html" as its default
                    // name.
                    hostname = System.Net.Dns.GetHostName();

                    AddRow( "Operating System", System.Environment.OSVersion.ToString() );
                    try
                    {
                        // The try encloses the whole loop, so the first drive that throws (for
                        // example, on DriveFormat) ends the listing of the remaining drives.
                        foreach ( DriveInfo di in DriveInfo.GetDrives() )
                        {
                            AddRow( "", "" );
                            AddRow( "Drive name", di.Name );
                            AddRow( "Drive type", di.DriveType + "" );
                            AddRow( "Drive format", di.DriveFormat );
                            // Integer division truncates: 500,107,862,016 bytes / 1024 / 1024
                            // gives 476,940 MB, and the remainder is dropped.
                            AddRow( "Total space", di.TotalSize / 1024 / 1024 + " MB" );
                            AddRow( "Free space", di.AvailableFreeSpace / 1024 / 1024 + " MB" );
                        }
                    }
                    catch ( Exception ex )
                    {
                        // The exception is discarded here: no row is added and nothing is logged.
                        ex.ToString();
                    }

                    AddRow( "", "" );

                    // Get system memory
                    try
                    {
                        // Every object the WMI query returns adds its totalphysicalmemory value to
                        // the sum, which is then shown in MB.
                        ManagementObjectSearcher Search = new ManagementObjectSearcher( "SELECT totalphysicalmemory FROM Win32_ComputerSystem" );
                        ManagementObjectCollection Collect = Search.Get();
                        long totalPMem = 0;

                        foreach ( ManagementObject Object in Collect )
                            totalPMem += long.Parse( Object[ "totalphysicalmemory" ].ToString() );

                        AddRow( "Total memory", totalPMem / 1024 / 1024 + " MB" );
                    }
                    catch ( Exception ex )
                    {
                        ex.ToString();
                    }

                    // Get cpu info (on multiple cpu's add a "token" to the key name)
                    try
                    {
                        // multi_cpu is never set to false. The loop reads subkeys 0, 1, 2 and so
                        // on until OpenSubKey returns null for the first missing index; calling
                        // GetValue on that null throws, and the catch below swallows it.
                        bool multi_cpu = true;
                        int count = 0;
                        while ( multi_cpu )
                        {
                            RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( "Hardware\\Description\\System\\CentralProcessor\\" + count );
                            AddRow( "CPU " + count, rkey.GetValue( "ProcessorNameString" ).ToString() );
                            count += 1;
                        }
                    }
                    catch ( Exception ex )
                    {
                        ex.ToString();
                    }

                    // Not inside a section try block, so a DNS failure here goes to the enclosing
                    // catch and skips every later section.
                    IPHostEntry IPHost = Dns.GetHostEntry( Dns.GetHostName() );

                    foreach ( IPAddress ipAddress in IPHost.AddressList )
                    {
                        AddRow( "IP Address", ipAddress.ToString() );
                    }
                    #region Network Info

                    uint family = 0; // unspecified = 0, IP_v4 = 2, IP_v6 = 23
                    uint flags = 0; // not included...
                    uint iRetVal  = 0;
                    uint OutBufLen; // initial size...
                    IntPtr buf = default(IntPtr);
                    // Matches the 100 bytes allocated below; the native call reads this size to
                    // learn how large the buffer is.
                    OutBufLen = 100;

                    try
                    {
                        buf = System.Runtime.InteropServices.Marshal.AllocHGlobal(100);

                        iRetVal = GetAdaptersAddresses(family, flags, IntPtr.Zero, buf, ref OutBufLen);
                        // After the retry, buf has the size the first call reported, and OutBufLen
                        // is passed again so the function can check it.
                        if ( iRetVal == 111 ) // ERROR_BUFFER_OVERFLOW
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal( buf );
                            buf = System.Runtime.InteropServices.Marshal.AllocHGlobal( (int)OutBufLen);
                            iRetVal = GetAdaptersAddresses(family, flags, IntPtr.Zero, buf, ref OutBufLen);
                        }

                        // A single managed instance is reused; each PtrToStructure call overwrites
                        // all of its fields from the current node.
                        IP_Adapter_Addresses AdapterAddresses = new IP_Adapter_Addresses();
                        IntPtr buf2 = buf;
                        while ( buf2 != IntPtr.Zero )
                        {
                            System.Runtime.InteropServices.Marshal.PtrToStructure(buf2, AdapterAddresses);

                            string str_AdapterName = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(AdapterAddresses.AdapterName);
                            string str_FriendlyName = System.Runtime.InteropServices.Marshal.PtrToStringAuto(AdapterAddresses.FriendlyName);

                            // display MAC address which is byte array
                            string str_PhysicalAddress = string.Empty;
                            // Hex pairs with a colon after each of the first five only: bytes 0A
                            // 1B 2C 3D 4E 5F become "0A:1B:2C:3D:4E:5F".
                            for ( int i = 0 ; i < 6; i++ )
                            {
                                str_PhysicalAddress += string.Format("{0:X2}", AdapterAddresses.PhysicalAddress[i]);
                                if ( i < 5 )
                                {
                                    str_PhysicalAddress += ":";
                                }
                            }

                            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                            // Per-interface TCP/IP settings are kept under a subkey named after
                            // the adapter name read above.
                            RegistryKey sk1 = rk.OpenSubKey( "SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters\\Interfaces");
                            RegistryKey sk2 = sk1.OpenSubKey( str_AdapterName );

                            // Adapters without a matching registry subkey add no rows at all.
                            if ( sk2 != null )
                            {
                                string dhcp = (string) sk2.GetValue( "DhcpIPAddress" );
                                // When a DhcpIPAddress value exists, the adapter gets its own
                                // subheader and an address row. Otherwise only the name and MAC
                                // rows are written, with no address row.
                                if ( dhcp != null )
                                {
                                    string str_BinaryIPAddress = sk2.GetValue("DhcpIPAddress", sk2) + "";
                                    AddRowSubHeader("Network adapter " + str_FriendlyName.ToString() );
                                    AddRow("IP Address (DHCP)", str_BinaryIPAddress );
                                    AddRow( "MAC Address", str_PhysicalAddress );
                                }
                                else
                                {
                                    string str_BinaryIPAddress = sk2.GetValue( "IPAddress", sk2 ) + "";

                                    AddRow("Network adapter", str_FriendlyName.ToString());
                                    AddRow("MAC Address", str_PhysicalAddress);
                                }
                            }
                            // Move to the next native node; a zero pointer ends the loop.
                            buf2 = AdapterAddresses.Next;
                        }
                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }

                    #endregion

                    #region Processes

                    try
                    {
                        AddRowSubHeader( "Running processes" );
                        // Rows are numbered from 1 in the order GetProcesses returns the
                        // processes.
                        Process[] Processes = Process.GetProcesses();
                        int x = 1;
                        foreach ( Process p in Processes )
                        {
                            try
                            {
                                // The per-process try writes a "null" row for a process that
                                // cannot be read, while x still increments, so the numbering stays
                                // continuous.
                                AddRow( x + "", p.ProcessName + ", " + p.Id );
                            }
                            catch
                            {
                                AddRow( "null", "null" );
                            }
                            x++;
                        }
                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }

                    #endregion

                    #region Product Info

                    try
                    {
                        // A "Product Info" subheader is written for each installed product.
                        foreach ( Product prod in Info.Instance.InstalledProducts )
                        {
                            AddRowSubHeader( "Product Info" );
                            AddRow( "Full Product Name", prod.FullName + " " + prod.Version );
                            AddRow( "Days Remaining", prod.TrialDays.ToString() );

                        }

                        // License rows follow all the product rows and have no subheader of their
                        // own.
                        foreach ( BLL.Management.License lic in Info.Instance.InstalledLicenses )
                        {

                            AddRow( "Purchase Date", lic.PurchaseDate.ToString() );

                            AddRow( "Registration Name", lic.RegistrationName );
                            AddRow( "User Count", lic.UserCount.ToString() );
                            AddRow( "Is Trial", lic.IsTrial.ToString() );
                            if ( lic.IsTrial )
                            {
                                AddRow( "Trial Days Left", lic.TrialDaysLeft.ToString() );
                            }
                            AddRow( "Registration Name", lic.RegistrationName );
                            AddRow( "Purchase Date", lic.PurchaseDate.ToString() );

                            AddRow( "Updateable until", lic.UpdateteableUntil.ToString() );
                        }
                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }
                    #endregion

                    #region Users
                    try
                    {

                        // This returns from GenerateReport itself, so the Global Configuration and
                        // Session sections are skipped as well; the rows written up to here stay
                        // in html.
                        if ( App.LoginSession == null || App.Instance == null )
                            return;

                        AddRowSubHeader( "Users" );

                        IEnumerable<User> users = App.Instance.GetUsers( false );
                        foreach ( User user in users )
                        {
                            AddRow( "User name", user.FullName + " (" + user.Login + ") - " + user.OidString );
                        }
                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }
                    #endregion

                    #region Global Configuration

                    try
                    {
                        LocalConfig localConfig = App.Instance.CurrentLocalConfig;

                        AddRowSubHeader( "Global Configuration / Synchronization" );

                        // Server synchronization rows appear only when the data directory mode is
                        // not CommonUser.
                        if ( App.DataDirMode != App.DataDirModes.CommonUser )
                        {
                            AddRow( "SyncWithServer", localConfig.SyncWithServer.ToString() );
                            AddRow( "Server", localConfig.ServerAddress == null ? "" : localConfig.ServerAddress );
                            AddRow( "Port", localConfig.ServerPort.ToString() );
                        }

                        AddRow("App Initialization", App.Instance.InitializationTime.ToString());

                        AddRowSubHeader( "Backup" );
                        AddRow( "Do Backup", localConfig.DoBackups + "" );
                        AddRow( "Count", localConfig.BackupCount + "" );
                        AddRow( "generations", localConfig.BackupGenerations + "" );
                        AddRow( "Interval", localConfig.BackupInterval + "" );
                        AddRow( "Dir", localConfig.BackupDir + "" );

                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }
                    #endregion

                    #region Session

                    try
                    {
                        AddRowSubHeader( "Session" );
                        // Only shows whether a network password is set: a mask when one exists, an
                        // empty cell when it is null.
                        AddRow( "Checksum", App.LoginSession.NetworkPassword == null ? "" : "********" );

                        AddRow( "Auto Network Login", App.LoginSession.AutoNetworkLogin + "" );
                        AddRow( "Auto User Login", App.LoginSession.AutoUserLogin + "" );
                        AddRow( "User Id", App.LoginSession.UserId == null ? "" : App.LoginSession.UserId );
                    }
                    catch ( Exception ex )
                    {
                        AddRow( "Skipped entries", "See log file" );
                        Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                        Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                    }
                    #endregion
                }
                catch ( Exception ex )
                {
                    AddRow( "Skipped entries", "See log file" );
                    Tracer.Instance.WriteLine( "SYSTEMM REPORT ERROR (Skipped entries: See log file)", Tracer.MessageTypes.Error );
                    Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
                }
            }
            catch ( Exception ex )
            {
                // Reached only for exceptions outside the inner try, such as the header-building
                // code.
                Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error, "Error while generating report." );
            }
        }

		/// <summary>
		/// Order matters: the report must be generated before it is written, and written before the
		/// browser loads it, because the browser reads the file from disk rather than the Html
		/// string.
		/// </summary>
		private void ShowReport()
		{
			GenerateReport();

			string fileOnDisk = App.DataDir + Path.DirectorySeparatorChar + "SysLog.html";
			WriteHtmlToFile(fileOnDisk);
			string urlerr = @"file:///" + App.DataDir + "/" + "SysLog.html";
			webBrowser1.Url = new System.Uri(urlerr);		
		}
		/// <summary>
		/// Overwrites the file (append is false) with the full Html page, in the system default
		/// encoding.
		/// </summary>
		private void WriteHtmlToFile(string file)
		{
			StreamWriter sw = new System.IO.StreamWriter(file, false, System.Text.Encoding.Default);
			sw.Write(this.Html);
			sw.Flush();
			sw.Close();
		}
		#region Html writing methods
		/// <summary>
		/// A single cell spanning both columns, styled with the header class.
		/// </summary>
		private void AddRowHeader(string itemName)
		{
			html += "<tr>";
			html += "<td colspan=2 class=header>";
			html += itemName;
			html += "</td>";
			html += "</tr>\n";
		}

		/// <summary>
		/// A spacer row comes first, so every subheader has a blank line above it.
		/// </summary>
		private void AddRowSubHeader(string itemName)
		{
			AddEmptyRow();

			html += "<tr>";
			html += "<td colspan=2 class=subheader>";
			html += itemName;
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
		/// Name cell right-aligned with a trailing colon and a non-breaking space, value cell
		/// beside it. The text copy gets "name value" on one line; for example, AddRow("CPU 0",
		/// "X") adds "CPU 0 X".
		/// </summary>
		private void AddRow(string itemName, string itemInfo)
		{
			html += "<tr>";
			html += "<td align=right valign=top class=content>";
			html += itemName + ":&nbsp;";
			html += "</td>";
			html += "<td align class=content>";
			html += itemInfo;
			html += "</td>";
			html += "</tr>\n";
			this.txt = txt + itemName + ' ' + itemInfo + Environment.NewLine;
		}
		#endregion

		/// <summary>
		/// Full page: style header, accumulated rows, then the closing tags. Before GenerateReport
		/// runs it holds only htmlfoot.
		/// </summary>
		public string Html
		{
			get
			{
				return htmlhead + html + htmlfoot;
			}
		}

		/// <summary>
		/// Saves the current Html to a user-chosen file whose default name is the host name plus
		/// ".html". FileMode.Create replaces an existing file, and any failure is logged as
		/// FailureAudit along with a message for the user.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				this.saveFileDialog1.Filter = "Html (*.html)|*.html;";
				this.saveFileDialog1.FilterIndex = 0;
				this.saveFileDialog1.FileName = hostname + ".html";
				DialogResult dr = this.saveFileDialog1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					FileStream MyFile = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.Write);
					StreamWriter MyStreamWriter = new StreamWriter(MyFile);
					MyStreamWriter.Write(this.Html);
					MyStreamWriter.Close();
					MyFile.Close();
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("Error during System Report Save\n\r" + ex.ToString(), Tracer.MessageTypes.FailureAudit,
                    "An error occured during the saving of the System Report.");
			}
		}

		/// <summary>
		/// Launches LogCreator.exe from the application's startup folder; if that fails, the
		/// exception is logged and its message is shown.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start( System.IO.Path.Combine( System.Windows.Forms.Application.StartupPath, "LogCreator.exe" ) );
			}
			catch ( Exception ex )
			{
				Tracer.Instance.WriteLine( ex.ToString(), Tracer.MessageTypes.Error );
				XtraMessageBox.Show( ex.Message );
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only when called through Dispose, not from a
            // finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemReportView));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 2;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.AccessibleDescription = null;
            this.barButtonItem1.AccessibleName = null;
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.AccessibleDescription = null;
            this.barButtonItem2.AccessibleName = null;
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 1;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.Visible = false;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.AccessibleDescription = null;
            this.barDockControlTop.AccessibleName = null;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Font = null;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.AccessibleDescription = null;
            this.barDockControlBottom.AccessibleName = null;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Font = null;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.AccessibleDescription = null;
            this.barDockControlLeft.AccessibleName = null;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Font = null;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.AccessibleDescription = null;
            this.barDockControlRight.AccessibleName = null;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Font = null;
            // 
            // webBrowser1
            // 
            this.webBrowser1.AccessibleDescription = null;
            this.webBrowser1.AccessibleName = null;
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // SystemReportView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SystemReportView";
            this.Load += new System.EventHandler(this.SystemReportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
	}
}
