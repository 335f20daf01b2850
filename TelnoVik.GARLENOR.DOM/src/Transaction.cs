/*
 * Groups operations recorded during an edit so they can be undone together or written out as an
 * XML log. Operations are added only through the nested Builder, since AddOperation is private.
 */
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class Transaction : Operation
    {
        private readonly ArrayList operations;

        public Transaction()
        {
            operations = new ArrayList();
        }

		public ArrayList Operations
		{
			get { return ArrayList.ReadOnly(operations); }
		}

    	public override void Do()
        {
            // A transaction is never replayed as a whole; DataTreeNode runs each operation
            // individually right after recording it.
            throw new System.NotSupportedException();
        }

        public override void Undo()
        {
            // Reverse order matters: a later operation may act on a node an earlier one created,
            // so it must be undone first.
            for (int operationIndex = operations.Count - 1; operationIndex >= 0; operationIndex--)
            {
                var operation = (Operation)operations[operationIndex];
                operation.Undo();
            }
        }

        private void AddOperation(Operation operation)
        {
            operations.Add(operation);
        }

        public XmlDocument LogToXml()
        {
            var xmlDocument = new XmlDocument();
            // Each operation appends its own element under the single operations root, in
            // recording order.
            XmlElement transactionElement = xmlDocument.CreateElement("operations");
            xmlDocument.AppendChild(transactionElement);
            foreach (Operation operation in operations)
                operation.LogToXml(transactionElement);
            return xmlDocument;
        }

        #region Buider

        public class Builder
        {
            public Transaction Transaction { get; }
            public StopKey StopKey { get; }

            public Builder()
            {
                Transaction = new Transaction();
                StopKey = new StopKey();
            }
            public void AddOperation(Operation operation)
            {
                Transaction.AddOperation(operation);
            }
        }

        #endregion

        public class StopKey {}
    }
}
