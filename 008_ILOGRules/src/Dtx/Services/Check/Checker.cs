/*
 * Keeps the checkers for a decision-table document and the set of elements waiting to be reported
 * after a check pass. UpdateCheck empties the pending elements and asks each checker to recompute.
 * ReportChecks then hands each pending element to the document and empties the set. Changing
 * CheckMode notifies every registered checker. The collections make sure a checker belongs to one
 * service and a pending element belongs to that service's document.
 */
using System;
using System.Collections.Generic;

using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.Dtx.Services.Check
{
	public class DTCheckService
	{
		readonly DTDocument _document;
		readonly DTCheckerCollection _checkers;
		readonly DTCheckedElementCollection _checkedElements;
		DTCheckMode _checkMode;


		public DTCheckService(DTDocument document)
		{
			_document = document;
			_checkers = new DTCheckerCollection(this);
			_checkedElements = new DTCheckedElementCollection(this);
		}

		public DTCheckMode CheckMode
		{
			get
			{
				return _checkMode;
			}
			set
			{
				// Checkers are notified only when the mode really changes, so assigning the
				// current mode does nothing.
				if (_checkMode != value)
				{
					_checkMode = value;
					foreach(DTChecker checker in _checkers)
						checker.OnCheckModeChanged();
				}
			}
		}

		public DTDocument Document
		{
			get
			{
				return _document;
			}
		}

		public DTCheckerCollection Checkers
		{
			get
			{
				return _checkers;
			}
		}

		public DTCheckedElementCollection CheckedElements
		{
			get
			{
				return _checkedElements;
			}
		}


		public void UpdateCheck()
		{
			_checkedElements.Clear();
			foreach (DTChecker checker in _checkers)
				checker.UpdateCheck();
		}

		public void ReportChecks()
		{
			try
			{
				foreach (DTElement element in _checkedElements)
		            _document.OnElementChecked(element);
			}
			finally
			{
				// Cleared in finally so that a throwing handler cannot leave stale elements behind
				// for the next report.
				_checkedElements.Clear();
			}
		}
	}

	public class DTCheckerCollection : ReadOnlyListBase<DTChecker>
	{
		readonly DTCheckService _checkService;


		internal DTCheckerCollection(DTCheckService checkService)
		{
			_checkService = checkService;
		}

		public DTCheckService CheckService
		{
			get
			{
				return _checkService;
			}
		}

		public void Add(DTChecker checker)
		{
		    // A checker may belong to only one service at a time; Remove clears the link so the
		    // checker can be added elsewhere.
		    if (checker.CheckService != null)
		        throw new ArgumentException();
		    checker.CheckService = _checkService;
			InnerList.Add(checker);
		}

		public void Remove(DTChecker checker)
		{
			if (checker.CheckService != CheckService)
				throw new ArgumentException();
			InnerList.Remove(checker);
			checker.CheckService = null;
		}
	}

	public class DTCheckedElementCollection : ReadOnlyListBase<DTElement>
	{
		readonly DTCheckService _checkService;

		public DTCheckedElementCollection(DTCheckService owner)
		{
			_checkService = owner;
		}

		public DTCheckService CheckService
		{
			get
			{
				return _checkService;
			}
		}

		public void Add(DTElement element)
		{
			if (_checkService != null && element.DTDocument != _checkService.Document)
				throw new ArgumentException();
			// Keeps the set minimal. A new element is dropped if it is already present or if
			// IsDependentElement(element, existing) holds. Otherwise, existing elements for which
			// IsDependentElement(existing, element) holds are removed before the new one is
			// appended.
			foreach (DTElement checkedElement in InnerList)
				if (checkedElement == element || DTCheckUtilities.IsDependentElement(element, checkedElement))
					return;
			List<DTElement> elementsCopy = new List<DTElement>(InnerList);
			InnerList.Clear();
			foreach (DTElement checkedElement in elementsCopy)
				if (!DTCheckUtilities.IsDependentElement(checkedElement, element))
					InnerList.Add(checkedElement);
			InnerList.Add(element);
		}

		public void Clear()
		{
			InnerList.Clear();
		}
	}
}
