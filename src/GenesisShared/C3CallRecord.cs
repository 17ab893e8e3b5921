/*
 * Stores a call log entry in SQLite, written when a call starts and updated as it is answered,
 * connected, cancelled or missed. GetEnrichedListAsync reads every row newest first and folds each
 * row that falls on the head's calendar day and shares its contact, or its number when neither has
 * a contact, into the Repeats of the last kept row. The Mark methods change Outcome and Duration
 * only in memory, and UpdateAsync writes them back. AnswerTime is not stored, so a duration has to
 * be measured on the same instance that recorded the answer. The formatting helpers turn outcome,
 * repeat count and seconds into localized text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;
using NLog;
using System.Text.RegularExpressions;
using PhoneNumbers;
using System.Collections;
using Android.Telephony;
using GenesisAndroid;
using GenesisAndroid.Native.Utilities;
using GenesisAndroid.Database;

namespace GenesisShared
{
	public class C3CallRecord : BaseModel
	{
		public enum CallOutcome
		{
			IN_RECEIVED = 0,
			IN_CONNECTED,
			IN_MISSED,
			OUT_DIALED,
			OUT_CONNECTED,
			OUT_CANCELLED
		}

		static Regex _digitAndCommaOnly = new Regex(@"[^\d,]");
		
		[PrimaryKey, AutoIncrement]
		public int Id{ get; set; }

		public string A2AName {get;set;}

		[Indexed]
		public DateTime Time { get; set; }

		public CallOutcome Outcome { get; set; }

		public int Duration { get; set; }

		public long? ContactId { get; set; }

		[MaxLength(20)]
		public string PhoneNumber { get; set; }

		/// <summary>
		/// Not persisted. It is the start point for MarkAsOutgoingConnected and
		/// MarkAsIncomingConnected, so NewOutgoingCallAsync or CallAnswered must set it before
		/// either of those is called.
		/// </summary>
		[Ignore]
		public DateTime AnswerTime { get; set; }

		/// <summary>
		/// Null until at least one record has been merged into this one. DeleteAsync deletes these
		/// rows along with this one, and FormatConsolidatedEventString counts them.
		/// </summary>
		[Ignore]
		public List<C3CallRecord> Repeats { get; set; }

		[Ignore]
		public C3Contact CachedContact{ get; set; }

		[Ignore]
		public PhoneNumber ParsedNumber { get; set; }

		[Ignore]
		public bool IsFlagged { get; set; }

		private static Logger _logger = LogManager.GetLogger("C3CallRecord");

		#region Fetch and Merge

		public static async Task<List<C3CallRecord>> GetEnrichedListAsync()
		{
			IEnumerable<C3CallRecord> results = await GetCallRecordsAsync();

			return C3CallRecord.MergeSimilarItems(results);
		}

		private static async Task<IEnumerable<C3CallRecord>> GetCallRecordsAsync()
		{
			var database = StateHub.Instance.Database;
			return await database.QueryAsync<C3CallRecord>("select * from C3CallRecord order by Time desc");
		}

		/// <summary>
		/// Each record is compared only with the current head, not with its direct neighbour, and
		/// the grouping relies on the newest-first order of the query. For example, same-day rows
		/// A(contact 5), B(5), C(7), D(5) give [A{B}, C, D], because C becomes the head before D is
		/// reached.
		/// </summary>
		private static List<C3CallRecord> MergeSimilarItems(IEnumerable<C3CallRecord> records)
		{
			List<C3CallRecord> results = new List<C3CallRecord>();
			C3CallRecord head = null;

			foreach(C3CallRecord c in records)
			{
				if (head == null) {
					results.Add(c);
					head = c;
					continue;
				}

				if (c.ShouldMergeInto(head)) {
					c.MergeInto(head);
					continue;
				}
				
				results.Add(c);
				head = c;
				continue;
			}

			return results;
		}

		/// <summary>
		/// Time.Date drops the time of day, so calls at 00:10 and 23:50 on one date are merged.
		/// With no contact on either record, the plain string comparison also matches two records
		/// that both lack a number.
		/// </summary>
		private bool ShouldMergeInto(C3CallRecord head)
		{
			// merge if same dates

			if (Time.Date != head.Time.Date)
				return false;

			// merge if same contact
			if(ContactId!=null && head.ContactId != null && ContactId == head.ContactId)
				return true;

			// merge if no contact and same number
			if(ContactId == null && head.ContactId == null && PhoneNumber == head.PhoneNumber)
				return true;

			return false;
		}

		private void MergeInto(C3CallRecord head)
		{
			if (head.Repeats == null) {
				head.Repeats = new List<C3CallRecord> { this };
			} else {
				head.Repeats.Add (this);
			}
		}
		#endregion Fetch and Merge

		#region Maintain Record

		/// <summary>
		/// Time and AnswerTime are both set to the moment of dialling, so a later
		/// MarkAsOutgoingConnected measures from the dial rather than from pickup.
		/// </summary>
		public static async Task<C3CallRecord> NewOutgoingCallAsync(string number, C3Contact contact, string a2aName)
		{
			C3CallRecord cr = new C3CallRecord ();
			cr.Time = DateTime.Now;
			cr.AnswerTime = DateTime.Now;
			cr.Outcome = CallOutcome.OUT_DIALED;
			cr.PhoneNumber = number;

			if (contact != null) {
				cr.ContactId = contact.Id;
			} else {
				cr.ContactId = null;
				// A2AName is stored only when no contact was supplied.
				if (!string.IsNullOrEmpty(a2aName)) {
					cr.A2AName = a2aName;
				}
			}

			await StateHub.Instance.Database.InsertAsync (cr);
			return cr;
		}

		/// <summary>
		/// Fills and inserts the record held by call rather than this instance, and resets Duration
		/// to 0.
		/// </summary>
		public async Task NewIncomingCallAsync(C3CallState call)
		{
			call.Record.Time = DateTime.Now;
			call.Record.Outcome = CallOutcome.IN_RECEIVED;
			call.Record.Duration = 0;
			call.Record.PhoneNumber = call.PhoneNumber;

			if (call.Contact != null) {
				call.Record.ContactId = call.Contact.Id;
			} else {
				call.Record.ContactId = null;
			}
				
			await StateHub.Instance.Database.InsertAsync (call.Record);
		}

		public void CallAnswered()
		{
			// Moving the start back one second keeps a very short call from scoring zero. For
			// example, answered at 10:00:05 gives an AnswerTime of 10:00:04, and connecting at
			// 10:00:05 then gives Duration 1, shown as "1 minute" instead of "0 minute".
			AnswerTime = DateTime.Now - new TimeSpan (0, 0, 0, 1);
		}

		public void MarkAsOutgoingCanceled()
		{
			Outcome = CallOutcome.OUT_CANCELLED;
			Duration = 0;
		}

		public void MarkAsOutgoingConnected()
		{
			Outcome = CallOutcome.OUT_CONNECTED;
			TimeSpan duration = DateTime.Now - AnswerTime;
			// The cast truncates, so 59.9 seconds becomes 59.
			Duration = (int)duration.TotalSeconds;
		}

		public void MarkAsIncomingMissed()
		{
			Outcome = CallOutcome.IN_MISSED;
			Duration = 0;
		}

		public void MarkAsIncomingConnected()
		{
			Outcome = CallOutcome.IN_CONNECTED;
			TimeSpan duration = DateTime.Now - AnswerTime;
			Duration = (int)duration.TotalSeconds;
		}

		public async Task UpdateAsync()
		{
			await StateHub.Instance.Database.UpdateAsync (this);
		}

		public static async Task UpdatePhoneNumbersToContact(long contactId, List<string> phoneNumbers)
		{
			// A contactId of 0, a null list or an empty list leaves the table untouched.
			if (contactId != 0 && phoneNumbers != null && phoneNumbers.Count > 0) {
				PhoneNumberUtil phoneUtil = PhoneNumberUtil.GetInstance ();
				List<string> parsedNumbers = new List<string> ();
				for (int i = 0; i < phoneNumbers.Count; i++) {
					string displayNumber = string.Empty;
					string dialNumber = string.Empty;
					// A number that fails to parse leaves dialNumber empty and is skipped. It does
					// not abort the update.
					try {
						phoneUtil.ParseAndPolyFormat (phoneNumbers[i], out displayNumber, out dialNumber);
					} catch (Exception) {}

					// Only the dial number (country code and national number, digits only) is
					// compared with stored PhoneNumber values, so records are matched only if they
					// were saved in that same form.
					if (!string.IsNullOrEmpty (dialNumber)) {
						parsedNumbers.Add (dialNumber);	
					}
				}

				if(parsedNumbers.Count == 0)
				{
					return;
				}

				// One placeholder is added per number. For two numbers the query ends "in (?,?)"
				// and the arguments are [contactId, n1, n2], in that order to match the
				// placeholders. Rows that already have a ContactId keep it.
				string sqlNumbers = string.Join (",", parsedNumbers.Select (n => "?"));
				string updateQuery = string.Format (@"update C3CallRecord set ContactId = ? where PhoneNumber in ({0}) and ContactId is NULL", sqlNumbers);
				List<object> queryArgs = new List<object> { contactId };
				queryArgs.AddRange (parsedNumbers);

				await StateHub.Instance.Database.ExecuteAsync (updateQuery, queryArgs.ToArray ());
			}
		}

		#endregion Maintain Record

		#region Delete Record

		public async Task DeleteAsync()
		{
			var idList = new List<int> {
				Id
			};

			if (Repeats != null) {
				foreach (C3CallRecord r in Repeats) {
					idList.Add (r.Id);
				}
			}

			// The integer Ids are joined into the SQL text directly. This removes the head and
			// every merged repeat in one statement.
			var deleteQuery = string.Format (@"delete from C3CallRecord where Id in ({0})", string.Join(",", idList));

			await StateHub.Instance.Database.ExecuteAsync (deleteQuery);
		}

		public static async Task DeleteAllAsync()
		{
			var deleteQuery = string.Format (@"delete from C3CallRecord");
			await StateHub.Instance.Database.ExecuteAsync (deleteQuery);
		}

		#endregion Delete Record

		#region Format Description Text

		public string FormatConsolidatedEventString()
		{
			// The head is counted along with its repeats, so a head with two repeats gives 3.
			int count = Repeats != null ? Repeats.Count + 1 : 1;
			string str;
			switch (Outcome) {
			case CallOutcome.OUT_DIALED:
			case CallOutcome.OUT_CONNECTED:
			case CallOutcome.OUT_CANCELLED:
				// The wording follows the head's outcome only. A head that is OUT_DIALED with two
				// incoming repeats still reads "3 Outgoing Calls".
				str = count != 1 ? string.Format(StringExtension.T("{0} Outgoing Calls", "NumberOfOutgoingCalls"), count) : StringExtension.T ("Outgoing Call", "outgoing_call");
				break;
			case CallOutcome.IN_RECEIVED:
			case CallOutcome.IN_CONNECTED:
				str = count != 1 ? string.Format (StringExtension.T ("{0} Incoming Calls" ,"NumberOfIncomingCalls"), count) : StringExtension.T ("Incoming Call", "IncomingCall");
				break;
			case CallOutcome.IN_MISSED:
				str = count != 1 ? string.Format (StringExtension.T ("{0} Missed Calls","NumberOfMissedCalls"), count) : StringExtension.T ("Missed Call", "MissedCall");
				break;
			// Reached only for a value outside the six declared outcomes.
			default:
				str = string.Empty;
				break;
			}
			return str;
		}

		public string FormatEventString()
		{
			switch (Outcome) {
			case CallOutcome.OUT_DIALED:
			case CallOutcome.OUT_CONNECTED:
				return StringExtension.T("Outgoing Call", "outgoing_call");
			case CallOutcome.OUT_CANCELLED:
				return StringExtension.T("Cancelled", "Cancelled");
			case CallOutcome.IN_RECEIVED:
			case CallOutcome.IN_CONNECTED:
                return StringExtension.T("Incoming Call", "IncomingCall");
			case CallOutcome.IN_MISSED:
				return StringExtension.T ("Missed Savvy Call", "MissedSavvyCall");
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Calls that never connected, and IN_RECEIVED records that were never updated, show no
		/// duration.
		/// </summary>
		public string FormatDurationString()
		{
			if (Outcome == CallOutcome.IN_MISSED || Outcome == CallOutcome.IN_RECEIVED || Outcome == CallOutcome.OUT_CANCELLED)
			{
				return string.Empty;
			}

			if (Duration == 0)
			{
				return string.Format (StringExtension.T ("{0} minute", "NumberOfMinute"), 0);
			}

			// 1 to 60 seconds show as one minute. Above that the value is rounded up, so 61
			// seconds gives 61/60f ≈ 1.02, which ceils to "2 minutes".
			if (Duration <= 60) {
				return string.Format (StringExtension.T ("{0} minute", "NumberOfMinute"), 1);
			} else {
				return string.Format (StringExtension.T ("{0} minutes", "NumberOfMinutes"), (int)Math.Ceiling(Duration / 60f));
			}
		}

		public static string FormatTalkTime(int minutes)
		{
			// Zero and negative values also use the singular form, for example "0 minute".
			if (minutes <= 1) {
				return string.Format (StringExtension.T ("{0} minute", "NumberOfMinute"), minutes);
			} else {
				return string.Format (StringExtension.T ("{0} minutes", "NumberOfMinutes"), minutes);
			}
		}
        
		public static string FormatTalkTimeAvailable(int minutes)
		{
			if (minutes <= 1) {
				return string.Format (StringExtension.T ("{0} minute available", "NumberOfMinuteAvailable"), minutes);
			} else {
				return string.Format (StringExtension.T ("{0} minutes available", "NumberOfMinutesAvailable"), minutes);
			}
		}
		#endregion Format Description Text

	}
}
