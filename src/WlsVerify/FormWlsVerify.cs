/*
 * Shows a dialog that reads a stored activation response from the registry under HKLM, fetches up
 * to four security questions for it from a web service, and checks the user's answers against that
 * same service. Load wires the per-row control arrays, shows a wait message and starts a one-shot
 * timer. The timer's handler, FormInit, reads the registry and fetches the questions on the UI
 * thread, and it exits the application on any failure. OK copies the trimmed answers and starts a
 * background thread that checks them one by one. WlsVerifyFinish then brings the outcome back to
 * the UI thread, where a pass goes to ShareData.WriteResult and the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using ButtonDemo;
using Microsoft.Win32;

namespace WlsVerify
{
	/// <summary>
	/// Summary description for FormWlsVerify.
	/// </summary>
	public class FormWlsVerify : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox Edit_A1;
		private System.Windows.Forms.TextBox Edit_A2;
		private System.Windows.Forms.TextBox Edit_A3;
		private System.Windows.Forms.TextBox Edit_A4;
		private System.Windows.Forms.Label Question1;
		private System.Windows.Forms.Label Question2;
		private System.Windows.Forms.Label Question3;
		private System.Windows.Forms.Label Question4;
		private System.Windows.Forms.Label label_Q1;
		private System.Windows.Forms.Label label_Q2;
		private System.Windows.Forms.Label label_Q3;
		private System.Windows.Forms.Label label_Q4;
		private System.Windows.Forms.Label label_A1;
		private System.Windows.Forms.Label label_A2;
		private System.Windows.Forms.Label label_A3;
		private System.Windows.Forms.Label label_A4;
		private ButtonDemo.clsTranButton btn_OK;
		private ButtonDemo.clsTranButton btn_Cancel;
		private System.Windows.Forms.Label labelWait;
		private System.Windows.Forms.Timer timer_Load;
		/// <summary>
		/// Row-indexed views of the four designer rows. They stay null until FormWlsVerify_Load
		/// fills them, so ShowMessage and ShowQuestion must not run before Load.
		/// </summary>
		private System.Windows.Forms.Label[] label_Q = new Label[4];
		private System.Windows.Forms.Label[] label_A = new Label[4];
		private System.Windows.Forms.TextBox[] Edit_A = new TextBox[4];
		private System.Windows.Forms.Label[] Question = new Label[4];

		public FormWlsVerify()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.Edit_A1 = new System.Windows.Forms.TextBox();
			this.Edit_A2 = new System.Windows.Forms.TextBox();
			this.Edit_A3 = new System.Windows.Forms.TextBox();
			this.Edit_A4 = new System.Windows.Forms.TextBox();
			this.Question1 = new System.Windows.Forms.Label();
			this.Question2 = new System.Windows.Forms.Label();
			this.Question3 = new System.Windows.Forms.Label();
			this.Question4 = new System.Windows.Forms.Label();
			this.label_Q1 = new System.Windows.Forms.Label();
			this.label_Q2 = new System.Windows.Forms.Label();
			this.label_Q3 = new System.Windows.Forms.Label();
			this.label_Q4 = new System.Windows.Forms.Label();
			this.label_A1 = new System.Windows.Forms.Label();
			this.label_A2 = new System.Windows.Forms.Label();
			this.label_A3 = new System.Windows.Forms.Label();
			this.label_A4 = new System.Windows.Forms.Label();
			this.labelWait = new System.Windows.Forms.Label();
			this.timer_Load = new System.Windows.Forms.Timer(this.components);
			this.btn_Cancel = new ButtonDemo.clsTranButton();
			this.btn_OK = new ButtonDemo.clsTranButton();
			this.SuspendLayout();
			// 
			// Edit_A1
			// 
			this.Edit_A1.Location = new System.Drawing.Point(83, 57);
			this.Edit_A1.Name = "Edit_A1";
			this.Edit_A1.Size = new System.Drawing.Size(294, 20);
			this.Edit_A1.TabIndex = 0;
			// 
			// Edit_A2
			// 
			this.Edit_A2.Location = new System.Drawing.Point(83, 104);
			this.Edit_A2.Name = "Edit_A2";
			this.Edit_A2.Size = new System.Drawing.Size(294, 20);
			this.Edit_A2.TabIndex = 1;
			// 
			// Edit_A3
			// 
			this.Edit_A3.Location = new System.Drawing.Point(83, 151);
			this.Edit_A3.Name = "Edit_A3";
			this.Edit_A3.Size = new System.Drawing.Size(294, 20);
			this.Edit_A3.TabIndex = 2;
			// 
			// Edit_A4
			// 
			this.Edit_A4.Location = new System.Drawing.Point(83, 196);
			this.Edit_A4.Name = "Edit_A4";
			this.Edit_A4.Size = new System.Drawing.Size(294, 20);
			this.Edit_A4.TabIndex = 3;
			// 
			// Question1
			// 
			this.Question1.AutoSize = true;
			this.Question1.BackColor = System.Drawing.Color.Transparent;
			this.Question1.Location = new System.Drawing.Point(81, 41);
			this.Question1.Name = "Question1";
			this.Question1.Size = new System.Drawing.Size(0, 13);
			this.Question1.TabIndex = 1;
			// 
			// Question2
			// 
			this.Question2.AutoSize = true;
			this.Question2.BackColor = System.Drawing.Color.Transparent;
			this.Question2.Location = new System.Drawing.Point(81, 88);
			this.Question2.Name = "Question2";
			this.Question2.Size = new System.Drawing.Size(0, 13);
			this.Question2.TabIndex = 1;
			// 
			// Question3
			// 
			this.Question3.AutoSize = true;
			this.Question3.BackColor = System.Drawing.Color.Transparent;
			this.Question3.Location = new System.Drawing.Point(81, 134);
			this.Question3.Name = "Question3";
			this.Question3.Size = new System.Drawing.Size(0, 13);
			this.Question3.TabIndex = 1;
			// 
			// Question4
			// 
			this.Question4.AutoSize = true;
			this.Question4.BackColor = System.Drawing.Color.Transparent;
			this.Question4.Location = new System.Drawing.Point(81, 180);
			this.Question4.Name = "Question4";
			this.Question4.Size = new System.Drawing.Size(0, 13);
			this.Question4.TabIndex = 1;
			// 
			// label_Q1
			// 
			this.label_Q1.AutoSize = true;
			this.label_Q1.BackColor = System.Drawing.Color.Transparent;
			this.label_Q1.Location = new System.Drawing.Point(8, 41);
			this.label_Q1.Name = "label_Q1";
			this.label_Q1.Size = new System.Drawing.Size(61, 13);
			this.label_Q1.TabIndex = 2;
			this.label_Q1.Text = "Question 1:";
			// 
			// label_Q2
			// 
			this.label_Q2.AutoSize = true;
			this.label_Q2.BackColor = System.Drawing.Color.Transparent;
			this.label_Q2.Location = new System.Drawing.Point(8, 88);
			this.label_Q2.Name = "label_Q2";
			this.label_Q2.Size = new System.Drawing.Size(61, 13);
			this.label_Q2.TabIndex = 2;
			this.label_Q2.Text = "Question 2:";
			// 
			// label_Q3
			// 
			this.label_Q3.AutoSize = true;
			this.label_Q3.BackColor = System.Drawing.Color.Transparent;
			this.label_Q3.Location = new System.Drawing.Point(8, 134);
			this.label_Q3.Name = "label_Q3";
			this.label_Q3.Size = new System.Drawing.Size(61, 13);
			this.label_Q3.TabIndex = 2;
			this.label_Q3.Text = "Question 3:";
			// 
			// label_Q4
			// 
			this.label_Q4.AutoSize = true;
			this.label_Q4.BackColor = System.Drawing.Color.Transparent;
			this.label_Q4.Location = new System.Drawing.Point(8, 180);
			this.label_Q4.Name = "label_Q4";
			this.label_Q4.Size = new System.Drawing.Size(61, 13);
			this.label_Q4.TabIndex = 2;
			this.label_Q4.Text = "Question 4:";
			// 
			// label_A1
			// 
			this.label_A1.AutoSize = true;
			this.label_A1.BackColor = System.Drawing.Color.Transparent;
			this.label_A1.Location = new System.Drawing.Point(15, 61);
			this.label_A1.Name = "label_A1";
			this.label_A1.Size = new System.Drawing.Size(54, 13);
			this.label_A1.TabIndex = 2;
			this.label_A1.Text = "Answer 1:";
			// 
			// label_A2
			// 
			this.label_A2.AutoSize = true;
			this.label_A2.BackColor = System.Drawing.Color.Transparent;
			this.label_A2.Location = new System.Drawing.Point(15, 107);
			this.label_A2.Name = "label_A2";
			this.label_A2.Size = new System.Drawing.Size(54, 13);
			this.label_A2.TabIndex = 2;
			this.label_A2.Text = "Answer 2:";
			// 
			// label_A3
			// 
			this.label_A3.AutoSize = true;
			this.label_A3.BackColor = System.Drawing.Color.Transparent;
			this.label_A3.Location = new System.Drawing.Point(15, 154);
			this.label_A3.Name = "label_A3";
			this.label_A3.Size = new System.Drawing.Size(54, 13);
			this.label_A3.TabIndex = 2;
			this.label_A3.Text = "Answer 3:";
			// 
			// label_A4
			// 
			this.label_A4.AutoSize = true;
			this.label_A4.BackColor = System.Drawing.Color.Transparent;
			this.label_A4.Location = new System.Drawing.Point(15, 199);
			this.label_A4.Name = "label_A4";
			this.label_A4.Size = new System.Drawing.Size(54, 13);
			this.label_A4.TabIndex = 2;
			this.label_A4.Text = "Answer 4:";
			// 
			// labelWait
			// 
			this.labelWait.AutoSize = true;
			this.labelWait.BackColor = System.Drawing.Color.Transparent;
			this.labelWait.Location = new System.Drawing.Point(35, 86);
			this.labelWait.Name = "labelWait";
			this.labelWait.Size = new System.Drawing.Size(0, 13);
			this.labelWait.TabIndex = 6;
			// 
			// timer_Load
			// 
			this.timer_Load.Interval = 20;
			this.timer_Load.Tick += new System.EventHandler(this.FormInit);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.BackColor = System.Drawing.SystemColors.Control;
			this.btn_Cancel.Location = new System.Drawing.Point(300, 237);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(66, 25);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// btn_OK
			// 
			this.btn_OK.BackColor = System.Drawing.SystemColors.Control;
			this.btn_OK.Location = new System.Drawing.Point(201, 237);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(66, 25);
			this.btn_OK.TabIndex = 4;
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// FormWlsVerify
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::WlsVerify.Properties.Resources.SmallBG;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(394, 275);
			this.Controls.Add(this.labelWait);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.label_Q4);
			this.Controls.Add(this.label_Q3);
			this.Controls.Add(this.label_Q2);
			this.Controls.Add(this.label_A4);
			this.Controls.Add(this.label_A3);
			this.Controls.Add(this.label_A2);
			this.Controls.Add(this.label_A1);
			this.Controls.Add(this.label_Q1);
			this.Controls.Add(this.Question4);
			this.Controls.Add(this.Question3);
			this.Controls.Add(this.Question2);
			this.Controls.Add(this.Question1);
			this.Controls.Add(this.Edit_A4);
			this.Controls.Add(this.Edit_A3);
			this.Controls.Add(this.Edit_A2);
			this.Controls.Add(this.Edit_A1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWlsVerify";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "360 Degree Web FACE Web LockSmith";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormWlsVerify_Load);
			this.Closed += new System.EventHandler(this.FormWlsVerify_Closed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Result of the last check, written by the worker thread and read on the UI thread in
		/// WlsVerifyFinish after Invoke.
		/// </summary>
		private bool m_bPass;
		/// <summary>
		/// Questions returned by the service. FormInit only continues when it holds 1 to 4 entries,
		/// and entry i pairs with row i of the control arrays.
		/// </summary>
		private WS3SoftRegister.Question_Info[] m_qi;
		/// <summary>
		/// Activation response read from the registry, sent with every service call.
		/// </summary>
		private string m_LicenseResponse;
		private Thread WlsVerifyThread;
		/// <summary>
		/// Snapshot of the answer boxes taken on the UI thread, so the worker thread never reads
		/// controls.
		/// </summary>
		private string[] m_Answer = new string[4];
		/// <summary>
		/// Set only when a check throws. Null means either a plain wrong answer or no check has
		/// failed.
		/// </summary>
		private string m_sError;

		/// <summary>
		/// Hides every question row and shows Msg in labelWait, which sits over the question area.
		/// </summary>
		private void ShowMessage(string Msg)
		{
			for (int i = 0; i < 4; i++ )
			{
				label_Q[i].Visible = false;
				label_A[i].Visible = false;
				Edit_A[i].Visible = false;
				Question[i].Visible = false;
			}
			labelWait.Text = Msg;
			labelWait.Visible = true;
		}

		/// <summary>
		/// Shows rows 0..n-1 for the n fetched questions and hides the rest, and all rows are
		/// hidden when m_qi is null. With 3 questions, row 3 is hidden and its answer is never
		/// sent, since the worker loops only over m_qi.Length.
		/// </summary>
		private void ShowQuestion()
		{
			int iNum = 0;
			if (null != m_qi)
			{
				iNum = m_qi.Length;
			}
			labelWait.Visible = false;
			for (int i = 0; i < 4; i++)
			{
				if (i < iNum)
				{
					label_Q[i].Visible = true;
					label_A[i].Visible = true;
					Edit_A[i].Visible = true;
					Question[i].Visible = true;
					Question[i].Text = m_qi[i].QuestionContent;
				}
				else
				{
					label_Q[i].Visible = false;
					label_A[i].Visible = false;
					Edit_A[i].Visible = false;
					Question[i].Visible = false;
				}
			}
			Edit_A[0].Focus();
		}

		private void FormInit(object sender, System.EventArgs e)
		{
			// Disabled first so the tick cannot fire again while the message boxes below pump
			// messages.
			timer_Load.Enabled = false;

			//Check the activation status
			m_LicenseResponse = "";
			RegistryKey rSoftWare, rWs, rActivate;
			try
			{
				rSoftWare = Registry.LocalMachine;
				// OpenSubKey returns null when the key is missing; the next call then throws, and
				// the catch shows the message and exits.
				rWs       = rSoftWare.OpenSubKey ( "software\\cymelor\\360dws", true);
				// Ensures Activate exists so the read-only open below finds it. A missing response
				// value falls back to an empty string.
				rWs.CreateSubKey ( "Activate" );
				rActivate = rWs.OpenSubKey ( "Activate", false );
				m_LicenseResponse = (String)rActivate.GetValue ( "response", "");
				rActivate.Close();
				rWs.Close();
			}
			catch ( Exception eSample )
			{
				MessageBox.Show(eSample.Message, this.Text, 
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}
			
			//Decide whether web-face is activated or not
			if (256 != m_LicenseResponse.Length)
			{
				// Reached when the stored response is not exactly 256 characters, which includes
				// the empty default.
				MessageBox.Show("WS3.0 not activated. Web LockSmith isn't avaliable.", 
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}

			WS3SoftRegister.WebLocksmithStatus wlStatus = 
				WS3SoftRegister.WebLocksmithStatus.OtherException;
			WS3SoftRegister.SoftRegister webservice =
				new WS3SoftRegister.SoftRegister();
			try
			{
				// Runs synchronously on the UI thread. wlStatus starts as OtherException so it has
				// a value even when this call throws.
				m_qi = webservice.WebLocksmith(m_LicenseResponse, out wlStatus);
			}
			catch (Exception ex)
			{
				if (ex is System.Net.WebException)
				{
					MessageBox.Show(this, "Can't connect to Web LockSmith server, please check your internet connection.", 
						this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);			
				}
				else
				{
					MessageBox.Show(this, ex.Message, this.Text, 
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				Application.Exit();
				return;
			}
			if (WS3SoftRegister.WebLocksmithStatus.Successful != wlStatus)
			{
				MessageBox.Show(this, "Your WebLockSmith isn't available!", 
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}
			int iNum = 0;
			if (null != m_qi)
			{
				iNum = m_qi.Length;
			}
			else
			{
				MessageBox.Show(this, "Your WebLockSmith isn't available!", this.Text, 
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}
			// Only 1 to 4 questions are accepted, matching the four rows. For example, 5 questions
			// exit here rather than overrunning the arrays in ShowQuestion.
			if ((0 == iNum) || (4 < iNum))
			{
				MessageBox.Show(this, "Your WebLockSmith isn't available!", 
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}
			btn_OK.Visible = true;
			btn_Cancel.Visible = true;
			ShowQuestion();
		}


		private void FormWlsVerify_Load(object sender, System.EventArgs e)
		{
			this.CenterToScreen();
			this.ClientSize = new Size(400, 280);

			btn_OK.FocusImage = Properties.Resources.OK_Focus;
			btn_OK.UnfocusImage = Properties.Resources.OK_Unfocus;
			btn_OK.DisableImage = Properties.Resources.OK_Disable;
			btn_OK.TransparentKey = Color.Red;
			btn_OK.BackColor = Color.Transparent;

			btn_Cancel.FocusImage = Properties.Resources.Cancel_Focus;
			btn_Cancel.UnfocusImage = Properties.Resources.Cancel_Unfocus;
			btn_Cancel.DisableImage = Properties.Resources.Cancel_Disable;
			btn_Cancel.TransparentKey = Color.Red;
			btn_Cancel.BackColor = Color.Transparent;

			labelWait.Visible = true;
			btn_OK.Visible = false;
			btn_Cancel.Visible = false;

			label_Q[0] = label_Q1;
			label_Q[1] = label_Q2;
			label_Q[2] = label_Q3;
			label_Q[3] = label_Q4;
			label_A[0] = label_A1;
			label_A[1] = label_A2;
			label_A[2] = label_A3;
			label_A[3] = label_A4;
			Edit_A[0] = Edit_A1;
			Edit_A[1] = Edit_A2;
			Edit_A[2] = Edit_A3;
			Edit_A[3] = Edit_A4;
			Question[0] = Question1;
			Question[1] = Question2;
			Question[2] = Question3;
			Question[3] = Question4;

			ShowMessage ( "Connecting to Web LockSmith Server, Please wait..." );
			this.TopMost = true;
			// Deferring the fetch to the 20 ms timer lets Load return, so the wait message can
			// appear before the blocking call in FormInit.
			timer_Load.Enabled = true;
		}

		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			ShowMessage("Verifying your answer, Please wait...");
			// Stays disabled until a failed check re-enables it, so a second worker cannot start
			// while one is running.
			btn_OK.Enabled = false;
			for (int i = 0; i < 4; i++)
				m_Answer[i] = Edit_A[i].Text.Trim();
			WlsVerifyThread = new Thread(new ThreadStart(WlsVerifyThreadProc));
			// A background thread does not keep the process alive once the UI has exited.
			WlsVerifyThread.IsBackground = true;
			WlsVerifyThread.Start(); 
		}

		private delegate void WlsFinishCallback();
		private void WlsVerifyThreadProc()
		{
			int iNum = 0;
			if (null != m_qi)
			{
				iNum = m_qi.Length;				
			}
			else
			{
				return;
			}
			WS3SoftRegister.WebLocksmithStatus wlStatus;
			WS3SoftRegister.SoftRegister webservice = 
				new WS3SoftRegister.SoftRegister();
			// Assumes a pass. Any false reply, non-success status or exception clears it and stops
			// at that question, so later answers are not checked.
			m_bPass = true;
			m_sError = null;
			for(int i = 0; i < iNum; i++)
			{				
				try
				{
					bool b = webservice.CheckAnswer(m_LicenseResponse,
						m_qi[i].QuestionID, m_Answer[i], out wlStatus);
					if ((false == b) || (WS3SoftRegister.WebLocksmithStatus.Successful != wlStatus))
					{
						m_bPass = false;
						break;
					}
				}
				catch (System.Net.WebException)
				{
					m_sError = "Can't connect to WebLockSmith server, please check your internet connection.";
					m_bPass = false;
					break;
				}
				catch (System.Threading.ThreadAbortException)
				{
					// The runtime re-raises ThreadAbortException at the end of this block, so
					// WlsVerifyFinish is not reached after an abort.
					m_bPass = false;
					break;
				}
				catch (Exception ex)
				{
					m_sError = ex.Message;
					m_bPass = false;
					break;
				}
			}

			WlsVerifyFinish();
		}

		private void WlsVerifyFinish()
		{
			// The form may already be closed and disposed by the time the worker finishes.
			if (this.IsDisposed)
			{
				return;
			}
			if (this.InvokeRequired)
			{
				// The worker's call re-enters this method on the UI thread; Invoke blocks the
				// worker until that UI-side run returns.
				WlsFinishCallback d = new WlsFinishCallback(WlsVerifyFinish);
				this.Invoke(d, new object[] {});
			}
			else
			{
				if (null != m_sError)
				{
					MessageBox.Show(this, m_sError, this.Text, 
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				// Restores the question rows that the wait message hid, before reporting the
				// outcome.
				ShowQuestion();
				if (m_bPass)
				{
					MessageBox.Show ( this, "Your answers are correct!", this.Text, 
						MessageBoxButtons.OK, MessageBoxIcon.Information );
					// Hands the pass result to ShareData before the form closes.
					ShareData.WriteResult(m_bPass);
					this.Close();
				}
				else
				{
					MessageBox.Show ( this, "Your answer isn't correct!", this.Text, 
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					// The answers stay in the boxes, so the user can edit them and retry.
					btn_OK.Enabled = true;
					Edit_A[0].Focus();
				}
			}
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			// Closing aborts a running check (FormWlsVerify_Closed).
			this.Close();
		}

		private void FormWlsVerify_Closed(object sender, System.EventArgs e)
		{
			// Only a check still running is aborted, so its result never reaches the closed form.
			if ((null != WlsVerifyThread) && (WlsVerifyThread.IsAlive))
			{
				WlsVerifyThread.Abort();
			}
		}
	}
}
