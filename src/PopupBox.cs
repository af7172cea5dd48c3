/*
 * Static helpers that show FrmMessage dialogs: alert overloads that block until dismissed, confirm
 * overloads that return the chosen DialogResult, and one progress-style message tracked in
 * openMessage. While that tracked dialog's ShowDialog is blocking, setText updates its text and
 * delete closes it; each form is disposed by its using block once ShowDialog returns.
 */
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// Alert 및 Confirm popupbox 클래스
    /// </summary>
    public static class PopupBox
    {
        /// <summary>
        /// Holds the single modeless-style progress message shown by Show(description, owner,
        /// mode); null means none is open, and setText and delete do nothing then.
        /// </summary>
        private static FrmMessage openMessage;

        public static void Show(string title, string description)
        {
            
            using (FrmMessage msgfrm = new FrmMessage(title, description, "alert"))
            {
                msgfrm.ShowDialog();
            }
        }

        public static void Show(string description, Form owner, string mode)
        {
            // A second call while a tracked message is open returns at once without showing
            // anything.
            if (openMessage == null)
            {
                using (FrmMessage msgfrm = new FrmMessage("", description, mode))
                {
                    // The field is set before ShowDialog because ShowDialog blocks until the form
                    // closes, and setText or delete must find the form during that time.
                    openMessage = msgfrm;
                    openMessage.frm = owner;
                    openMessage.ShowDialog(owner);
                    // If delete already ran, openMessage is null here and the check fails;
                    // otherwise the dialog was closed some other way and the field is reset so the
                    // next Show can open.
                    if (openMessage == msgfrm)// 사용자가 직접 닫음
                    {
                        openMessage = null;
                    }
                }
            }
        }

        public static void setText(string text)
        {
            if (openMessage != null)
            {
                openMessage.setTextContents(text);
            }
        }

        /// <summary>
        /// Clearing openMessage after Close lets the next Show open a new message; Show disposes the
        /// form once its dialog returns.
        /// </summary>
        public static void delete()
        {
            if (openMessage != null)
            {
                openMessage.Close();
                openMessage = null;
            }
        }
        public static void Show(string description)
        {
            using (FrmMessage msgfrm = new FrmMessage("", description, "alert"))
            {
                msgfrm.ShowDialog();
            }
        }

        public static void Show(string description, Form frm)
        {
            using (FrmMessage msgfrm = new FrmMessage("", description, "alert"))
            {
                msgfrm.frm = frm;
                msgfrm.ShowDialog(frm);
            }
        }

        /// <summary>
        /// confirm
        /// </summary>
        /// <returns>DialogResult</returns>
        public static DialogResult ShowConfirm(string title, string description)
        {
            
            using (FrmMessage msgfrm = new FrmMessage(title, description, "confirm"))
            {
                return msgfrm.ShowDialog();
            }
        }

        /// <summary>
        /// confirm
        /// </summary>
        public static DialogResult ShowConfirm(string description)
        {
            using (FrmMessage msgfrm = new FrmMessage("", description, "confirm"))
            {
                return msgfrm.ShowDialog();
            }
        }

        /// <summary>
        /// A call with only title and description binds to the two-parameter ShowConfirm above,
        /// since C# prefers the overload needing no default arguments; these defaults apply only
        /// when okStr is passed and cancelStr is left out.
        /// </summary>
        public static DialogResult ShowConfirm(string title, string description, string okStr = "확인", string cancelStr = "취소")
        {
            using (FrmMessage msgfrm = new FrmMessage(title, description, "confirm", okStr, cancelStr))
            {
                return msgfrm.ShowDialog();
            }
        }

        /// <summary>
        /// Same as the optional-label confirm, but titleSub is also passed through to FrmMessage.
        /// </summary>
        public static DialogResult ShowConfirmSub(string title, string titleSub, string description, string okStr = "확인", string cancelStr = "취소")
        {
            using (FrmMessage msgfrm = new FrmMessage(title, titleSub, description, "confirm", okStr, cancelStr))
            {
                return msgfrm.ShowDialog();
            }
        }
    }
}
