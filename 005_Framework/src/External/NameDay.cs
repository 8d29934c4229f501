/*
 * Fetches Greek name days from an RSS feed, whose address the NameDaysAddress setting can
 * override, and caches them per calendar day. Namedays takes a lock, returns a copy of today's
 * cache when there is one, and otherwise calls Load. A non-empty result becomes today's cache. An
 * empty one records the failure time, and for the next ten minutes callers get an empty list
 * without a fetch. Load takes a date from each item's title and comma-separated names from its
 * summary.
 */
using System.Globalization;
using System.Net.Http;
using System.ServiceModel.Syndication;
using System.Xml;

namespace Framework.External;

public static class GreekNameDays {

	private static readonly CultureInfo GreekCulture = CultureInfo.GetCultureInfo("el-GR");
	private static readonly object _cacheLock = new object();
	private static DateTime _cacheDate = DateTime.MinValue;
	private static DateTime _lastFailure = DateTime.MinValue;
	private static List<NameDay> _cache;
	/// <summary>
	/// One shared client whose five-second timeout caps how long a fetch can hold the lock.
	/// </summary>
	private static readonly HttpClient _httpClient = new HttpClient {
		Timeout = TimeSpan.FromSeconds(5)
	};

	public static List<NameDay> Namedays() {
		lock (_cacheLock) {
			if (_cache != null && _cacheDate == DateTime.Today) {
				// Callers get a new list, but the NameDay objects inside it are shared with the
				// cache.
				return new List<NameDay>(_cache);
			}

			if (DateTime.Now - _lastFailure < TimeSpan.FromMinutes(10)) {
				return new List<NameDay>();
			}

			var result = Load();

			if (result.Count > 0) {
				_cache = result;
				_cacheDate = DateTime.Today;
			} else {
				_lastFailure = DateTime.Now;
			}

			return new List<NameDay>(result);
		}
	}

	private static List<NameDay> Load() {
		List<NameDay> rtn = new List<NameDay>();
		try {
			var req = _httpClient.GetStringAsync(System.Configuration.ConfigurationManager.AppSettings["NameDaysAddress"] ?? "https://www.greeknamedays.gr/tools/eortologiorssfeed/index.php?langid=gr&daydisplay=3");
			using XmlReader reader = XmlReader.Create(new StringReader(req.GetAwaiter().GetResult()));
			SyndicationFeed feeds = SyndicationFeed.Load(reader);
			reader.Close();
			feeds.Items.ToList().ForEach(item => {
				DateTime date = DateTime.MinValue;
				string[] dating = item.Title.Text.Split(' ');
				List<string> names = item.Summary.Text.Split([", "], StringSplitOptions.RemoveEmptyEntries).ToList();
				// Items whose first name equals the feed's fixed no-results text are skipped.
				if (names.Count > 0 && names[0] != "Δεν βρέθηκαν γιορτές") {
					//	Getting the date from today which is printed in the RSS feed for some reason
					dating.ToList().ForEach(t => {
						// The first word of the title that parses as a date in Greek culture is
						// used; words after it are ignored.
						if (date.Equals(DateTime.MinValue)) { DateTime.TryParse(t, GreekCulture, DateTimeStyles.None, out date); }
					});
					//	If we got the date we make the item
					if (!date.Equals(DateTime.MinValue)) {
						rtn.Add(new NameDay(date, names));
					}
				}
			});

		} catch (Exception ex) {
			// The error is reported, and the items parsed before the failure are still returned.
			ErrorLog.Report(ex, "GreekNameDays", "Load");
		}
		return rtn;
	}

}

public class NameDay {
	public DateTime Date { get; set; }
	public List<string> Names { get; set; }

	public NameDay(DateTime date, List<string> names) {
		Date = date;
		Names = names;
	}

	public override string ToString() {
		return $"{Date:dd/MM} {String.Join(", ", Names.ToArray())}";
	}
}
