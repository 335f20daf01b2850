/*
 * An error raised when the database has reached its size limit for the given edition. The message
 * names that edition and the next one. HelpLink points to a help topic for CE and Express, and is
 * null for other editions.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.DBSizeState;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class EmbargoException : System.Exception
	{
		/// <summary>
		/// edition + 1 is the enum value one higher, printed as a number if no member has that
		/// value.
		/// </summary>
		public EmbargoException(DBEdition edition)
			: base(string.Format("Нельзя выполнить эту задачу, так как размер базы данных Вега-Отчет достиг максимально возможного значения для {0}.\n", edition) +
			       string.Format("Чтобы продолжить работу, перенесите базу в {0}, либо создайте новую.", edition + 1))
		{
			this.edition = edition;
		}

		public override string HelpLink
		{
			get
			{
				switch (edition)
				{
				case DBEdition.CE:
					return HelpTopics.WWW_EmbargoCeToExpress;
				case DBEdition.Express:
					return HelpTopics.WWW_EmbargoExpressToStandart;
				default:
					return null;
				}
			}
		}

		private readonly DBEdition edition;
	}
}
