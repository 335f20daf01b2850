/*
 * Checks that up to six form trees agree on a set of shared fields before they are combined. The
 * constructor finds the first non-null tree. Check compares each listed field of every later tree
 * that is present with the value from that first tree, and collects messages in Errors. Succeeded
 * is true only while Errors is empty. Form numbers in messages are one-based.
 */
using System.Collections.Specialized;

namespace TelnoVik.GARLENOR.DOM
{
	internal class FillStatisticDataTreeChecker
	{
        public FillStatisticDataTreeChecker(DataTree[] dataTreeList)
		{
			this.dataTreeList = dataTreeList;
			Errors = new StringCollection();
		    FirstFormNumber = SetFirstFormNumber();
		}

        public StringCollection Errors { get; private set; }

		public int FirstFormNumber { get; private set; }

		public bool Succeeded
		{
			get { return Errors.Count == 0; }
		}

		public void Check()
        {
            CheckRequisite("Признак_отчетного_периода");
            CheckRequisite("Начало_отчетного_периода");
            CheckRequisite("Конец_отчетного_периода");
            CheckRequisite("Код_по_ОКПО");
            CheckRequisite("Единица_измерения_по_классификатору_ОКЕИ");
            // Which of the two code fields is compared depends on whether the first tree has a
            // non-empty ОКВЭД node; if it does not, the ОКДП node is used.
            if (FirstFormHasОКВЭД())
                CheckRequisite("Код_основного_вида_деятельности_по_ОКВЭД");
            else
                CheckRequisite("Код_основного_вида_деятельности_по_ОКДП");
	    }

		private int SetFirstFormNumber()
		{
			// Returns -1 when all six slots are null.
			for (var index = 0; index < 6; index++)
				if (dataTreeList[index] != null)
					return index;
			return -1;
		}

		private bool FirstFormHasОКВЭД()
		{
			if (dataTreeList[FirstFormNumber] == null)
				return false;

			if (dataTreeList[FirstFormNumber].RootNode.GetSingleNode("//Код_основного_вида_деятельности_по_ОКВЭД") == null)
				return false;

			return dataTreeList[FirstFormNumber].RootNode.GetSingleNode("//Код_основного_вида_деятельности_по_ОКВЭД").Value != "";
		}

		private void CheckRequisite(string reqName)
		{
			var value = GetValue(reqName, FirstFormNumber);
			// A field missing from a tree gives two messages: the missing-field one from GetValue,
			// then the not-filled one, because GetValue returns null.
			if (string.IsNullOrEmpty(value))
				Errors.Add(string.Format("Реквизит \"{0}\" в бухгалтерской форме №{1} незаполнен.",
				                         GetUserFriendlyRequisiteName(reqName), FirstFormNumber + 1));

			for (var dataTreeIndex = FirstFormNumber + 1; dataTreeIndex < 6; dataTreeIndex++)
			{
				if (dataTreeList[dataTreeIndex] == null)
					continue;
				var checkValue = GetValue(reqName, dataTreeIndex);
                if (string.IsNullOrEmpty(checkValue))
					Errors.Add(string.Format("Реквизит \"{0}\" в бухгалтерской форме №{1} незаполнен.",
					                         GetUserFriendlyRequisiteName(reqName), dataTreeIndex + 1));
                else if (checkValue != value)
					Errors.Add(string.Format(
					           	"Значение реквизита \"{0}\" из бухгалтерской формы №{1} отличается от значения указанного в форме №{2}",
					           	GetUserFriendlyRequisiteName(reqName), dataTreeIndex + 1, FirstFormNumber + 1));
			}
		}

		private string GetUserFriendlyRequisiteName(string reqName)
		{
			// Underscores become spaces for messages, so "Код_по_ОКПО" is shown as "Код по ОКПО".
			return reqName.Replace('_', ' ');
		}

		private string GetValue(string nodeName, int dataTreeIndex)
		{
            var node = dataTreeList[dataTreeIndex].RootNode.GetSingleNode("//" + nodeName);

		    if (node == null)
		    {
		        Errors.Add(string.Format("Запрошен отсутствующий в бухгалтерской форме №{0} реквизит \"{1}\"",
		                                 dataTreeIndex + 1, GetUserFriendlyRequisiteName(nodeName)));
		        return null;
		    }
            return node.Value;
		}

	    private readonly DataTree[] dataTreeList;
	}
}
