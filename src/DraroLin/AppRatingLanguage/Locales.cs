/*
 * Holds a fixed table of localized texts for an app-rating prompt and looks one up by language
 * tag. Locales builds its static list on the first GetLanguage call, and GetLanguage then searches
 * it for an exact tag match. Each Locale is a plain record of the tag plus a title, a message and
 * three button labels. The texts keep a "%@" placeholder that nothing in these classes fills in.
 */
using System;
using System.Collections.Generic;

namespace DraroLin.AppRatingLanguage
{
	/// <summary>
	/// Plain data record with public, mutable fields. Find hands back the stored instance, so a
	/// caller who edits a field changes the entry every later lookup receives.
	/// </summary>
	internal class Locale
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Locale"/> class.
		/// </summary>
		/// <param name="lang">Language.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="cancel">Cancel.</param>
		/// <param name="later">Later.</param>
		/// <param name="rate">Rate.</param>
		public Locale(string lang, string title, string message, string cancel, string later, string rate)
		{
			// Arguments map in order: tag, title, message, then the cancel, later and rate labels.
			// Swapping two of them still compiles but shows the wrong text.
			language = lang;
			this.title = title;
			this.message = message;
			this.cancelLabel = cancel;
			this.laterLabel = later;
			this.rateLabel = rate;
		}
		
		// Properties
		public string language, title, message, cancelLabel, laterLabel, rateLabel;
	}
	
	/// <summary>
	/// Static lookup table with no instance state; all reads go through GetLanguage.
	/// </summary>
	internal class Locales
	{
		/// <summary>
		/// Stays null until InitLanguages runs, so it must only be read after that call.
		/// </summary>
		private static  List<Locale> locales;
		/// <summary>
		/// Set before the list is filled; once true, every later call skips rebuilding the table.
		/// </summary>
		private static bool isInit = false;

		/// <summary>
		/// Gets the language.
		/// </summary>
		/// <returns>The language.</returns>
		/// <param name="lang">Language.</param>
		public static Locale GetLanguage(string lang)
		{	
			// Builds the table on first use. Without this call locales would still be null and the
			// Find below would throw.
			InitLanguages();
			// Matching is exact and case-sensitive. "de-DE" finds the German entry, but "de-de",
			// "de" or "en-US" find nothing, so Find returns null and callers must handle that. A
			// null lang also yields null, since Equals(null) is false for every entry. The x !=
			// null test skips any null list entry before its language is read.
			return locales.Find(x => x != null && x.language.Equals(GetLang(lang)));
		}
		
		/// <summary>
		/// Returns its input unchanged, so the tag given to GetLanguage is compared exactly as
		/// passed.
		/// </summary>
		private static string GetLang(string lang)
		{
			return lang;
		}
		
		/// <summary>
		/// Fills the table once, in insertion order. Find returns the first match, so a duplicated
		/// tag would always resolve to the earlier entry.
		/// </summary>
		private static void InitLanguages()
		{
			if (isInit) return;
			isInit = true;
			// A new list is assigned only on the single pass that gets past the guard above.
			locales = new List<Locale>();

			// Each entry is tag, title, message, cancel label, later label, rate label. The "%@"
			// in title and message is left as literal text here.
			locales.Add(new Locale("ar-QA", "قيِّم %@", "ذا أعجبك برنامج %@، هل تمانع من أخذ دقيقة لتقييمه؟ شكرا لدعمك!", "لا، شكرا", "ذكرني لاحقا", "قيم البرنامج الآن"));
			locales.Add(new Locale("ca-ES", "Ressenya %@", "Si t'agrada %@, podries escriure una ressenya? No et prendrà més d'un minut. Gràcies pel teu suport!", "No, gràcies", "Recorda-m'ho més tard", "Escriure una ressenya ara"));
			// "es-CL" and "es-ES" carry identical texts under different tags, so either tag gives
			// the same wording.
			locales.Add(new Locale("es-CL", "Reseña %@", "Si te gusta %@, ¿podrías escribirnos una reseña? No te tomará más de un minuto. ¡Gracias por tu apoyo!", "No, gracias", "Recordarme más tarde", "Escribir reseña ahora"));
			locales.Add(new Locale("cs-CZ", "Ohodnotit %@", "Pokud se vám líbí %@, našli byste si chvilku na ohodnocení aplikace? Nebude to trvat víc než minutu. Děkujeme za vaši podporu!", "Ne, děkuji", "Připomenout později", "Ohodnotit nyní"));
			locales.Add(new Locale("da-DK", "Vurdér %@", "Hvis du kan lide at bruge %@, vil du så ikke bruge et øjeblik på at give en vurdering? Det tager ikke mere end et minut. Mange tak for hjælpen!", "Nej tak", "Påmind mig senere", "Vurdér nu"));
			locales.Add(new Locale("de-DE", "Bewerte %@", "Wenn dir %@ gefällt, würdest Du es bitte bewerten? Dies wird nicht länger als eine Minute dauern. Danke für die Unterstützung!", "Nein, danke", "Später erinnern", "Jetzt bewerten"));
			locales.Add(new Locale("gr-GR", "Αξιολόγησε %@", "Αν σ' αρέσει η εφαρμογή %@, θα μπορούσες να αφιερώσεις ένα δευτερόλεπτο για να την αξιολογήσεις; Ευχαριστούμε για την υποστήριξη!", "Όχι, ευχαριστώ", "Υπενθύμιση αργότερα", "Αξιολόγησε τώρα"));
			// This is the only English entry, and there is no fallback. A tag absent from this
			// list, such as "en-US", gets null instead of these texts.
			locales.Add(new Locale("en-GB", "Rate %@", "If you enjoy using %@, would you mind taking a moment to rate it? It won’t take more than a minute. Thanks for your support!", "No, Thanks", "Remind Me Later", "Rate It Now"));
			locales.Add(new Locale("es-ES", "Reseña %@", "Si te gusta %@, ¿podrías escribirnos una reseña? No te tomará más de un minuto. ¡Gracias por tu apoyo!", "No, gracias", "Recordarme más tarde", "Escribir reseña ahora"));
			locales.Add(new Locale("fa-IR", "نرخ %@", "اگر شما با استفاده از %@ لذت بردن از، اشکالی ندارد یک لحظه به امتیاز دهی هستند؟ آن را نمی خواهد بیشتر از یک دقیقه طول بکشد. با تشکر از حمایت شما!", "نه، با تشکر", "یادآوری من بعد", "آن را دوست ندارم حالا"));
			locales.Add(new Locale("fr-FR", "Notez %@", "Si vous aimez utiliser %@, n’oubliez pas de voter sur l’App Store. Cela ne prend qu’une minute. Merci d’avance pour votre soutien !", "Non, merci", "Me le rappeler ultérieurement", "Votez maintenant"));
			locales.Add(new Locale("he-IL", "דרג את %@", "אם אתה נהנה להשתמש ב- %@, אתה מוכן לקחת רגע כדי לדרג את את התוכנה? זה לא ייקח יותר מדקה. תודה על התמיכה!", "לא, תודה", "הזכר לי מאוחר יותר", "דרג עכשיו"));
			locales.Add(new Locale("id-ID", "Beri Nilai %@", "Jika anda senang menggunakan %@, maukah anda memberikan nilai? Ini Hanya Sebentar. Terima kasih atas dukungan Anda!", "Tidak, Terimakasih", "Ingatkan saya lagi", "Berikan nilai sekarang!"));
			locales.Add(new Locale("it-IT", "Vota %@", "Se ti piace utilizzare %@, ti dispiacerebbe darle un voto? Non ci vorrà più di un minuto. Grazie per il vostro supporto!", "No, grazie", "Ricordamelo dopo", "Vota ora"));
			locales.Add(new Locale("jp-JP", "%@の評価", "%@をお使いいただき大変ありがとうございます。もしよろしければ1分程で済みますので、このアプリの評価をお願いします。ご協力感謝いたします！", "いえ、結構です", "後でする", "今すぐ評価する"));
			locales.Add(new Locale("nl-NL", "Beoordeel %@", "Als het gebruik van %@ je bevalt, wil je dan een moment nemen om het te beoordelen? Het duurt nog geen minuut. Bedankt voor je steun!", "Nee, bedankt", "Herinner me er later aan", "Beoordeel nu"));
			locales.Add(new Locale("no-NO", "Vurder %@", "Hvis du liker å bruke %@, ville du vært grei å vurdere appen? Det vil ikke ta mer enn et minutt. Takk for hjelpen!", "Ellers takk", "Påminn meg senere", "Vurder nå"));
			locales.Add(new Locale("pl-PL", "Oceń %@", "Jeśli lubisz %@, czy mógłbyś poświęcić chwilę na ocenienie? To nie zajmie więcej niż minutę. Dziękujemy za wsparcie!", "Nie, dziękuję", "Przypomnij później", "Oceń teraz"));
			locales.Add(new Locale("pt-PT", "Avaliar %@", "Se você gosta de usar o %@, você se importaria de avaliá-lo? Não vai demorar mais de um minuto. Obrigado por seu apoio!", "Não, Obrigado", "Lembrar mais tarde", "Avaliar Agora"));
			locales.Add(new Locale("ru-RU", "Оцените %@", "Если вам нравится пользоваться %@, не будете ли вы возражать против того, чтобы уделить минуту и оценить его? Спасибо вам за поддержку!", "Нет, спасибо", "Напомнить позже", "Оценить сейчас"));
			locales.Add(new Locale("sk-SK", "Ohodnotiť %@", "Ak sa vám páči %@, našli by ste si chvíľku na ohodnotenie aplikácie? Nebude to trvať viac ako minútu. Ďakujeme za vašu podporu!", "Nie, Ďakujem", "Pripomenúť neskôr", "Ohodnotiť teraz"));
			locales.Add(new Locale("sl-SI", "Oceni %@", "Če vam je %@ všeč, bi vas prosili, da si vzamete moment in ocenite? Ne bo vam vzelo več kot minuto. Hvala za vašo podporo!", "Ne, hvala", "Spomni me kasneje", "Oceni zdaj"));
			locales.Add(new Locale("se-SE", "Betygsätt %@", "Gillar du %@ och kan tänka dig att betygsätta den? Det tar inte mer än en minut. Tack för ditt stöd!", "Nej tack", "Påminn mig senare", "Betygsätt nu!"));
			locales.Add(new Locale("th-TH", "อัตรา %@", "หากคุณเพลิดเพลินกับการใช้ %@ คุณจะคิดสละเวลาให้คะแนนมันได้หรือไม่ มันจะไม่ใช้เวลานานกว่าหนึ่งนาที ขอบคุณสำหรับการสนับสนุนของคุณ", "ไม่ขอบคุณ", "กรุณาเตือนผมมา", "ให้คะแนนตอนนี้"));
			locales.Add(new Locale("tr-TR", "Oy %@", "Eğer %@ uygulamamız hoşunuza gittiyse, oy vermek ister misiniz? Bir dakikadan fazla sürmeyecektir. Desteğiniz için teşekkürler!", "Teşekkürler, Hayır", "Sonra Hatırlat", "Şimdi Oyla"));
			locales.Add(new Locale("uk-UA", "Оцінити %@", "Якщо вам подобається користуватися %@, чи не будете ви заперечувати проти того, щоб приділити хвилинку та оцінити її? Спасибі вам за підтримку!", "Ні, дякую", "Нагадати пізніше", "Оцінити зараз"));
			locales.Add(new Locale("vi-VN", "Đánh giá %@", "Nếu thích sử dụng %@, bạn có muốn giành một chút thời gian để đánh giá nó? Sẽ không lâu hơn một phút. Cảm ơn sự hỗ trợ của bạn!", "Không, Cảm ơn", "Nhắc Tôi Sau", "Đánh Giá Ngay"));
			// Tags are compared literally as written in this list, including these two Chinese
			// variants, so callers must pass the exact strings used here.
			locales.Add(new Locale("zh-CN", "为“%@”评分", "如果您觉得“%@”很好用，可否为其评一个分数？评分过程只需花费很少的时间。感谢您的支持！", "不了，谢谢", "稍后再说", "现在去评分"));
			locales.Add(new Locale("zh-HA", "評分 %@", "如果您喜歡用 %@，是否願意花一些時間打個分數？其過程將不超過一分鐘。 謝謝您的支持！", "不，謝謝", "稍後提醒我", "現在評分"));
		}
	}
	
}
