/*
 * Builds message boxes from a shared MessageDT table keyed by message code. getMessage finds the
 * row, picks the title and message columns for the current language tag (falling back to the
 * English columns when they are empty) and reads the button and icon as integers. GetDialogResult
 * shows the result or, when lookup fails, shows the bare code as an error box, while GetErrorMsg
 * and GetErrorMsgEx return the text without showing anything. LanguageInt is shared state that
 * also steers translation in Event.Throw, and GetErrorMsgEx changes it as a side effect.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;

namespace Utilities
{
    public class MessageBoxUtil
    {
        /// <summary>
        /// Column names of MessageDT. The title and message columns get "_" plus a language tag
        /// appended, e.g. err_msg_ch for language 1.
        /// </summary>
        private static readonly string _code = "err_code";
        private static readonly string _title = "err_title";
        private static readonly string _titleDefault = "err_title_en";
        private static readonly string _msg = "err_msg";
        private static readonly string _msgDefault = "err_msg_en";
        private static readonly string _button = "err_button";
        private static readonly string _icon = "err_icon";
        public static DataTable MessageDT;
        /// <summary>
        /// -1 means no language is chosen; while it is -1 and no language is passed in, getMessage
        /// fails and callers fall back.
        /// </summary>
        public static int LanguageInt = -1;

        public static DialogResult GetDialogResult(string code, string objectVariable = null)
        {
            DialogResult dRes = DialogResult.None;
            string msg;
            string stTitle;
            int idxBtn;
            int idxIcon;
            if (getMessage(code, objectVariable, out stTitle, out msg, out idxBtn, out idxIcon))
            {
                dRes = showMessage(msg, stTitle, idxBtn, idxIcon);
            }
            else
            {
                // Fallback for an empty or unknown code, a missing table, a language without a
                // tag, or button and icon cells that do not parse.
                dRes = showDefaultMessage(code);
            }
            return dRes;
        }

        public static string GetErrorMsg(string code, string objectVariable = null)
        {
            string stTitle;
            string msg;
            int idxBtn;
            int idxIcon;
            getMessage(code, objectVariable, out stTitle, out msg, out idxBtn, out idxIcon);
            // On failure this is the code exactly as passed, untrimmed, because msg is set before
            // trimming.
            return msg;
        }

        public static Tuple<string, string, int, int> GetErrorMsgEx(string code, int selectedLanguage, string objectVariable = null)
        {
            string stTitle;
            string msg;
            int idxBtn;
            int idxIcon;
            // Passing selectedLanguage here stores it in LanguageInt, so later calls without a
            // language, including Event.Throw, use it too.
            getMessage(code, objectVariable, out stTitle, out msg, out idxBtn, out idxIcon, selectedLanguage);
            // The header comes from the icon, not from the row's title column.
            string stHeader = GetHeader(idxIcon, selectedLanguage);
            return Tuple.Create(msg, stHeader, idxBtn, idxIcon);
        }

        public static string GetHeader(int idxIcon, int selectedLanguage)
        {
            string stHeader = "";
            // Matches the numeric MessageBoxIcon values: Error equals Hand and Stop, Warning
            // equals Exclamation, and Information equals Asterisk, so those names get the same
            // headers. Other icons or languages give an empty header.
            switch (idxIcon)
            {
                case (int)MessageBoxIcon.Error:
                    if (selectedLanguage == 0)
                        stHeader = "Error";
                    else if (selectedLanguage == 1)
                        stHeader = "错误";
                    break;
                case (int)MessageBoxIcon.Warning:
                    if (selectedLanguage == 0)
                        stHeader = "Warning";
                    else if (selectedLanguage == 1)
                        stHeader = "警告";
                    break;
                case (int)MessageBoxIcon.Question:
                    if (selectedLanguage == 0)
                        stHeader = "Question";
                    else if (selectedLanguage == 1)
                        stHeader = "疑問";
                    break;
                case (int)MessageBoxIcon.Information:
                    if (selectedLanguage == 0)
                        stHeader = "Information";
                    else if (selectedLanguage == 1)
                        stHeader = "信息";
                    break;
            }
            return stHeader;
        }

        /// <summary>
        /// Only languages 0 and 1 have tags; any other value yields an empty tag, which callers
        /// treat as no translation.
        /// </summary>
        public static string getLanguageTag(int languageInt)
        {
            string tag = "";
            switch (languageInt)
            {
                case 0:
                    tag = "en";
                    break;
                case 1:
                    tag = "ch";
                    break;
            }
            return tag;
        }
        
        private static bool getMessage(string code, string objectVariable, out string stTitle, out string msg, out int idxBtn, out int idxIcon, int selectedLanguage = -1)
        {
            if(selectedLanguage != -1 && LanguageInt != selectedLanguage)
                LanguageInt = selectedLanguage;

            stTitle = "";
            msg = code;
            idxBtn = -1;
            idxIcon = -1;

            if (code == null || code == "")
                return false;

            code = code.Trim();

            if (LanguageInt != -1 && MessageDT != null)
            {
                
                var drs = MessageDT.AsEnumerable().Where(r =>
                {
                    string stCode = r.Field<string>(_code);
                    // The trimmed code is compared with the raw cell, so a stored code with spaces
                    // around it never matches.
                    return stCode == code;
                });
                if (drs.Any())
                {
                    var result = drs.First();
                    //handle language
                    var tag = getLanguageTag(LanguageInt);
                    if (tag != "")
                    {
                        var sBtn = result[_button].ToString();
                        var sIcon = result[_icon].ToString();
                        int intBtn;
                        if (int.TryParse(sBtn, out intBtn))
                            idxBtn = intBtn;

                        int intIcon;
                        if (int.TryParse(sIcon, out intIcon))
                            idxIcon = intIcon;
                        
                        // Both cells must parse as integers, or the lookup counts as failed and
                        // msg stays the code.
                        if (idxBtn == -1 || idxIcon == -1)
                            return false;

                        var msgName = _msg + "_" + tag;
                        msg = result[msgName].ToString();
                        // An empty or DBNull cell for the current language falls back to the
                        // English column.
                        if (msg == "")
                            msg = result[_msgDefault].ToString();

                        //handle variable
                        if (!string.IsNullOrEmpty(objectVariable) && msg.Contains("<OBJECT>"))
                        {
                            // Every placeholder gets the same value, unlike the one-by-one filling
                            // in Event.Throw.
                            msg = msg.Replace("<OBJECT>", objectVariable);
                        }

                        var titleName = _title + "_" + tag;
                        stTitle = result[titleName].ToString();
                        if (stTitle == "")
                            stTitle = result[_titleDefault].ToString();

                        return true;
                    }
                }
            }
            return false;
        }

        private static DialogResult showMessage(string msg, string stTitle, int idxBtn, int idxIcon)
        {
            // Stored integers are cast directly, so they must be defined MessageBoxButtons and
            // MessageBoxIcon values, e.g. 4 for YesNo and 48 for Warning. MessageBox.Show throws
            // InvalidEnumArgumentException for other values.
            return MessageBox.Show(msg, stTitle, (MessageBoxButtons)idxBtn, (MessageBoxIcon)idxIcon);
        }

        private static DialogResult showDefaultMessage(string errorCode)
        {
            return MessageBox.Show(errorCode, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
