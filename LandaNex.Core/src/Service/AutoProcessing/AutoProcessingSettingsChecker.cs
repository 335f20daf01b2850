/*
 * Checks whether a directory path is short enough for processing files inside it. If it is too
 * long, the check turns the component off and shows a service notification that gives the number
 * of extra characters.
 */
using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public class AutoProcessingSettingsChecker
    {
        private const int tileLength = 169;
        private const int slashesCount = 3;
        private const int errorLength = 6;
        private const int fileLength = 80;
        private const string pathIsTooLongMessage = "Ошибка при проверке настроек {0}. {0} отключен.\\n\\nДлина пути к директории превышает допустимое значение на {1} символ{2}.\\nСократите путь и укажите его в настройках.";

        public bool CheckPath(string componentTitle, string path, Action switchOff)
        {
            // Trailing backslashes are not counted. Example: a path of length 95 gives 95 + 169 -
            // 259 = 5, so switchOff runs, the message reports 5 excess characters, and the method
            // returns false. A path of length 90 gives -4, so it returns true.
            var pathLength = path.TrimEnd('\\').Length;
            var excess = pathLength + tileLength - 259;
            if (excess > 0)
            {
                switchOff.Invoke();
                MessageBox.Show(string.Format(pathIsTooLongMessage, componentTitle, excess, TextHelper.GetWordSuffix(excess)), "Ошибка при проверке настроек " + componentTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            return true;
        }
    }
}
