/*
 * Gates a page's secured content behind a four-digit passcode mailed to the configured
 * administrator, except for local requests. Session holds the current passcode and a
 * failed-attempt count. On each load, IsAuthenticated compares the four entered digits with the
 * session passcode. On a mismatch, DoAuthentication counts the failure and mails a fresh code when
 * none exists or after too many failures, and Page_Load hides SecuredContent. A successful check
 * hides the control itself and shows the secured content.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CALRIBEX.LANVARO.Pages.Administration.Controls
{
    public partial class Authentication : System.Web.UI.UserControl
    {
        /// <summary>
        /// Null until a code is issued; the request-new-code button resets it to null so the next
        /// DoAuthentication issues a new one.
        /// </summary>
        protected int? Passcode
        {
            get
            {
                return Session["Passcode"] as int?;
            }
            set
            {
                Session["Passcode"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0 when the session has no entry yet.
        /// </summary>
        protected int FailedAttemptCount
        {
            get
            {
                var value = Session["FailedAttemptCount"];
                if (value == null)
                {
                    return 0;
                }
                else
                {
                    return (int)value;
                }
            }
            set
            {
                Session["FailedAttemptCount"] = value;
            }
        }

        public Control SecuredContent { get; set; }

        public bool IsAuthenticated
        {
            get
            {
                // Returning true here means the not-authenticated branch of Page_Load always has a
                // non-null SecuredContent.
                if (this.SecuredContent == null)
                {
                    return true;
                }

                if (this.Request.IsLocal)
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(ctlValue1.Text) &&
                    !string.IsNullOrEmpty(ctlValue2.Text) &&
                    !string.IsNullOrEmpty(ctlValue3.Text) &&
                    !string.IsNullOrEmpty(ctlValue4.Text))
                {
                    // Digits are joined in box order, e.g. 4, 7, 0 and 2 give 4702. Comparing
                    // against a null Passcode yields false.
                    var code = string.Format("{0}{1}{2}{3}", ctlValue1.Text, ctlValue2.Text, ctlValue3.Text, ctlValue4.Text);
                    try
                    {
                        return int.Parse(code) == Passcode;
                    }
                    catch
                    {
                        // Non-numeric or out-of-range input makes int.Parse throw, and that counts
                        // as a mismatch.
                        return false;
                    }

                }
                return false;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            btnRequestNewCode.Click += new EventHandler(btnRequestNewCode_Click);
            ctlPasswordTitle.Text = Resource.AdministrationTranslation.EnterPasscode;
            btnRequestNewCode.Text = Resource.AdministrationTranslation.ClickHereToRequestNewCode;
            ctlInvalidCode.Text = Resource.AdministrationTranslation.InvalidCode;
            ctlCodeSent.Text = Resource.AdministrationTranslation.CodeHasBeenSent;
            base.OnInit(e);
        }

        void btnRequestNewCode_Click(object sender, EventArgs e)
        {
            // Clearing the passcode sends DoAuthentication down the branch that issues and mails a
            // new code.
            FailedAttemptCount = 0;
            Passcode = null;
            DoAuthentication();
        }

        static int CreatePasscode()
        {
            var bytes = new byte[4];
            using (var generator = new RNGCryptoServiceProvider())
            {
                generator.GetBytes(bytes);
            }
            // Maps a random unsigned value into the range 1000 to 9998, because the remainder is 0
            // to 8998; e.g. 9000 % 8999 = 1 gives 1001.
            return 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
        }

        void DoAuthentication()
        {

            // A postback reaches here with a code already issued only when the entered code did
            // not match, so it counts as a failure.
            if (Passcode != null && Page.IsPostBack)
            {
                FailedAttemptCount++;
                phInvalidCode.Visible = true;
            }
            else
            {
                phInvalidCode.Visible = false;
            }

            // After the fourth mismatch the count reaches 4, and a fresh code replaces the old one
            // with the count reset.
            if (Passcode == null || FailedAttemptCount > 3)
            {
                // Without an administrator address no code can be delivered, so the request ends
                // as 404.
                if (string.IsNullOrEmpty(ASF.Application.Configuration.Administrator.Email))
                {
                    throw new HttpException(404, "");
                }
                FailedAttemptCount = 0;
                Passcode = CreatePasscode();
                var content = string.Format(Resource.AdministrationTranslation.PasscodeMessage, CALRIBEX.ASF.Application.GetUrl(""), Passcode);
                CALRIBEX.ASF.Model.Communication.Email.MailService.Send(ASF.Application.Configuration.Administrator.Email, "Passcode authentication", content);
                phCodeHasbeenSent.Visible = true;
            }
            else
            {
                phCodeHasbeenSent.Visible = false;
            }

            // The boxes are emptied each round so earlier digits are not shown again.
            ctlValue1.Text = "";
            ctlValue2.Text = "";
            ctlValue3.Text = "";
            ctlValue4.Text = "";
            ctlValue1.Focus();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsAuthenticated)
            {
                DoAuthentication();
                this.SecuredContent.Visible = false;
            }
            else
            {
                phCodeHasbeenSent.Visible = false;
                this.Visible = false;
                FailedAttemptCount = 0;
                if (this.SecuredContent != null)
                {
                    this.SecuredContent.Visible = true;
                }
            }
        }


    }
}
