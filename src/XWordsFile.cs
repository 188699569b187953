/*
 * Hands out random words, at most one outstanding word per starting letter, from 26 per-letter
 * lists that come from a text asset or, if it is not found, from the built-in words in Init. Init
 * fills the lists, then PostProcessWordTable turns each list's size into a probability interval,
 * and then a per-letter index records where each run of equal-length words begins. GetWord draws a
 * weighted starting letter through GetAtoZ, moves forward to the first letter not in use, and asks
 * _GetWordFromCollection for a word in the length range, retrying with any length if none fits.
 * That letter stays busy until ReleaseWord gets a word starting with it, so Init must run before
 * GetWord or ReleaseWord.
 */
using System.Collections.Generic;

/*****************************************************************/
// Description: Used to read in words and words wiht diffent attributes
/*****************************************************************/
public class XWordsFile {
    /// <summary>
    /// Word lists by starting letter: slot 0 holds words beginning with 'a' and slot 25 those
    /// beginning with 'z', and the array is null until Init runs. Inside a slot the words must be
    /// grouped from shortest to longest. WordsLenIndex records only where each longer length first
    /// appears, and every length range is later taken as one contiguous span of indexes in this
    /// list.
    /// </summary>
    private List<string>[] WordsTable = null;
    /// <summary>
    /// For each letter, an ascending list of (length, first index of that length in WordsTable)
    /// pairs, built at the end of Init. For the built-in 'x' list it reads
    /// (1,0),(2,1),(3,3),(4,4),(5,5),(6,9),(7,12),(8,15),(10,16). There is no 9 entry because no
    /// 9-letter word starts with 'x', so lengths absent from a list are simply skipped.
    /// </summary>
    private List<pair>[] WordsLenIndex = null;
    /// <summary>
    /// Per-letter busy flags, 26 entries. -1 means a word starting with that letter may be handed
    /// out, and _GetWordFromCollection stores 1 once it has returned one. GetWord only tests for a
    /// negative value and ReleaseWord writes -1 back, so between a GetWord and the matching
    /// ReleaseWord each starting letter has at most one outstanding word.
    /// </summary>
    private int[] lastIndexs = null;

    /// <summary>
    /// Cumulative probability intervals, one per word list, appended in slot order by
    /// PostProcessWordTable and scanned by GetAtoZ. Each entry covers [m_lowBound, m_upperBound),
    /// and its width equals that list's share of all words. Nothing clears this list, so every Init
    /// call adds its entries after any already present.
    /// </summary>
    private List<WordCondition> _m_wordConditionList = new List<WordCondition>();

    /// <summary>
    /// Allocates nothing. WordsTable, WordsLenIndex and lastIndexs stay null until Init, so GetWord
    /// or ReleaseWord on a fresh instance throw NullReferenceException.
    /// </summary>
    public XWordsFile() {
    }

    /// <summary>
    /// Gets the word.
    /// </summary>
    /// <returns>The word.</returns>
    /// <param name="MinLen">The Specified Word has at least the Minimal Length</param>
    /// <param name="MaxLen">The Specified Word as at most the Maximal Length</param>
    public string GetWord(int MinLen, int MaxLen) {
        // Some Legacy Security Check, this is keep in case we need higher requirements for the length range
        MinLen = UnityEngine.Mathf.Min(5, MinLen);
        // With the line before, both bounds can only move down: MinLen above 5 becomes 5, MaxLen
        // above 7 becomes 7, and smaller values pass unchanged. So GetWord(6, 9) searches lengths
        // 5 to 7, and GetWord(3, 4) stays 3 to 4. If MinLen ends above MaxLen, as with GetWord(9,
        // 3) giving 5 and 3, the range lookup returns an empty span and the any-length retry picks
        // the word. Because MaxLen is at most 7 here, words of 8 or more letters come only from
        // that retry.
        MaxLen = UnityEngine.Mathf.Min(7, MaxLen); 
        // The float overload of UnityEngine.Random.Range may return both 0 and 1. GetAtoZ turns
        // the value into a letter index with a chance proportional to that letter's word count. A
        // value outside every half-open interval falls through to index 0, for example exactly 1.0
        // when the last upper bound is 1.0. The draw only chooses where the search starts; busy
        // letters are then skipped forward with wrap-around, for example from 24 to 25 to 0.
        int startIdx = GetAtoZ(UnityEngine.Random.Range(0.0f,1.0f));

        // Stays string.Empty when every one of the 26 letters is busy, because the loop then never
        // calls _GetWordFromCollection. That empty result is how a caller learns that all letters
        // are taken. After 26 steps of the wrapping walk every letter has been checked exactly
        // once, so the loop cannot revisit a letter.
        string ret = string.Empty;
        // Search all 26 potential words collection corresponding to all 26 alphamatic characters
        for (int i = 0; i < 26; ++i) {
            // No words has been composed yet from the destination collection
            if (lastIndexs[startIdx] < 0) {
                // Try composing a word with desired length range
                ret = _GetWordFromCollection(startIdx, MinLen, MaxLen);
                // not word could be composed
                if (ret == string.Empty) {
                    // Get a word of any length
                    ret = _GetWordFromCollection(startIdx, 0, 1000000);
                }

                // The loop ends at the first free letter, whatever the outcome there. The retry
                // with 0 and 1000000 spans the whole list, [0, Count): the first index pair has a
                // length of at least 0 and the last has a length of at most 1000000. So the retry
                // fails only when that letter's list, and with it its index, is empty. In that
                // case the method returns empty without trying any later free letter.
                break;
            }

            // Update the word collection we want to search before try again
            startIdx = (startIdx + 1) % 26;
        }
        // A non-empty result has already marked its first letter busy. Until ReleaseWord gets a
        // word with that letter, later calls skip it and take the next free letter, even when the
        // weighted draw lands on it.
        return ret;
    }

    /// <summary>
    /// Releases the word.
    /// </summary>
    public void ReleaseWord(string word) {
        // Lowering first makes a word passed back in capitals map to the same slot as its
        // lower-case form. Only the first character matters after this.
        word = word.ToLower();
        // 97 is the character code of 'a', so 'a' to 'z' map to slots 0 to 25. The word must be
        // non-empty and start with one of those letters, or the indexing throws. The flag is kept
        // per letter, not per word: any word with the same first letter frees the slot. Releasing
        // a letter that was not busy just writes -1 again, and releasing twice in a row changes
        // nothing.
        lastIndexs[(int)word[0] - 97] = -1;
    }

    /// <summary>
    /// Fills the 26 lists passed in from the text asset named by tableName and reports whether that
    /// asset was found. Lists are only appended to, never cleared, so Init calls this only on
    /// freshly created empty lists. The ref modifier would allow the array itself to be replaced,
    /// but this method only adds to the lists already in it.
    /// </summary>
    public bool LoadFromFile(ref List<string>[] wordsTable, string tableName) {
        // Resources.Load resolves the path under a Resources folder, here in its Table subfolder.
        // The 'as' cast yields null both when nothing is found and when the asset found is not a
        // TextAsset.
        UnityEngine.TextAsset txt = UnityEngine.Resources.Load("Table/" + tableName) as UnityEngine.TextAsset;
        // On null the method returns false and Init uses its built-in words. On success the
        // built-in words are not used at all, so every letter's words must then come from the
        // asset.
        if (txt != null) {
            // Windows line ends are split off as well, and the empty pieces they leave skipped.
            string[] lines = txt.text.Split('\n', '\r');
            // Every line goes into one bucket, chosen by its first character, and may carry
            // several words.
            foreach (string line in lines) {
				// For example, "cat\r\ncow" splits into "cat", "", "cow". Without this check,
				// line[0] on the empty middle piece would throw IndexOutOfRangeException.
				if(line.Length > 0){
	                // The bucket index is the first character minus 'a', so a line beginning with
	                // 'b' goes to slot 1. Only lower-case 'a' to 'z' give an index from 0 to 25. A
	                // line starting with any other character, such as a capital, a digit or a
	                // space, gives an index outside the array and throws.
	                int idx = line[0] - 'a';
	                // Commas separate words on a line, so "bad,ban" adds both to slot 1. Tokens
	                // are not trimmed and their own first letters are not checked. Every token
	                // lands in the bucket named by the line's first character, spaces and all.
	                string[] tokens = line.Split(',');
	                foreach (string t in tokens) {
	                    // Words are appended in file order. The file must therefore list each
	                    // letter's words from shortest to longest, or the length index built at
	                    // the end of Init will describe spans that contain words of other lengths.
	                    wordsTable[idx].Add(t);
	                }
				}
            }
            // True only means the asset was found. If some letter got no words,
            // PostProcessWordTable later reads list[0] of an empty list and throws. A usable file
            // therefore needs at least one word for each of the 26 letters.
            return true;
        }
        // False makes Init fill the lists from its built-in words instead.
        return false;
    }

    /// <summary>
    /// Init the specified WordsFile tableName.
    /// </summary>
    /// <param name="tableName">Table name.</param>
    public void Init(string tableName) {
        // Creates all 26 lists up front, so LoadFromFile and the built-in entries can add to any
        // slot by index without null checks.
        WordsTable = new List<string>[26];
        // For a one-dimensional array GetLength(0) equals Length, which is 26 here.
        for (int i = 0; i < WordsTable.GetLength(0); ++i) {
            WordsTable[i] = new List<string>();
        }

        // Every Init creates a new flag array. All letters start free, and any word handed out
        // before a second Init no longer counts as busy.
        lastIndexs = new int[26];
        for (int i = 0; i < lastIndexs.GetLength(0); ++i) {
            // -1 marks the letter free, since GetWord tests for a negative value.
            lastIndexs[i] = -1;
        }

        // If Failed To Load Word List from a File, Load from this hard-coded List
        if (!LoadFromFile(ref WordsTable, tableName)) {
            // Built-in words, used only when LoadFromFile returns false. Each letter's block
            // starts with the bare letter, so its first index pair is (1,0). It then continues in
            // runs of equal length from shortest to longest, which the index built after
            // PostProcessWordTable needs. Blank lines between Add calls do not change positions;
            // only the order of the calls does.
            WordsTable[0].Add("a");
            WordsTable[0].Add("ace");
            WordsTable[0].Add("add");
            WordsTable[0].Add("aid");
            WordsTable[0].Add("aim");

            WordsTable[0].Add("ale");
            WordsTable[0].Add("ant");
            WordsTable[0].Add("ape");
            WordsTable[0].Add("arc");
            WordsTable[0].Add("arm");

            WordsTable[0].Add("ava");
            WordsTable[0].Add("axe");

            // 'able' is index 12 of slot 0, after the bare letter and eleven 3-letter words at 1
            // to 11. So the index for 'a' holds (3,1) and then (4,12), and the 3-letter span for
            // 'a' is [1, 12).
            WordsTable[0].Add("able");
            WordsTable[0].Add("acid");
            WordsTable[0].Add("aged");
            WordsTable[0].Add("ante");
            WordsTable[0].Add("ares");
            WordsTable[0].Add("arum");
            WordsTable[0].Add("away");
            WordsTable[0].Add("axel");
            WordsTable[0].Add("axil");


            // The 5-letter run of 'a' starts at index 21, after nine 4-letter words at 12 to 20.
            // With GetWord's upper clamp of 7, a 5-to-7 request on 'a' spans 21 up to but not
            // including 104, where the 8-letter run begins: 83 candidates.
            WordsTable[0].Add("abaft");
            WordsTable[0].Add("abase");
            WordsTable[0].Add("abate");
            WordsTable[0].Add("abhor");
            WordsTable[0].Add("about");
            WordsTable[0].Add("above");
            WordsTable[0].Add("abuse");
            WordsTable[0].Add("achar");
            WordsTable[0].Add("adapt");
            WordsTable[0].Add("admit");
            WordsTable[0].Add("adopt");
            WordsTable[0].Add("after");
            WordsTable[0].Add("agree");
            WordsTable[0].Add("aiden");
            WordsTable[0].Add("aisle");
            WordsTable[0].Add("alarm");
            WordsTable[0].Add("alive");
            WordsTable[0].Add("alley");
            WordsTable[0].Add("allow");
            WordsTable[0].Add("amber");
            WordsTable[0].Add("angel");
            WordsTable[0].Add("angry");
            WordsTable[0].Add("aphid");
            WordsTable[0].Add("apple");
            WordsTable[0].Add("aries");
            WordsTable[0].Add("arrow");
            WordsTable[0].Add("awake");

            // 6-letter 'a' words start at index 48, giving the pair (6,48). The run carries on
            // past the blank line further down and ends at index 80.
            WordsTable[0].Add("abject");
            WordsTable[0].Add("aboard");
            WordsTable[0].Add("abound");
            WordsTable[0].Add("abrupt");
            WordsTable[0].Add("absent");
            WordsTable[0].Add("absorb");
            WordsTable[0].Add("absurd");
            WordsTable[0].Add("accent");
            WordsTable[0].Add("access");
            WordsTable[0].Add("accost");
            WordsTable[0].Add("acidic");
            WordsTable[0].Add("acting");
            WordsTable[0].Add("action");
            WordsTable[0].Add("active");
            WordsTable[0].Add("adjust");
            WordsTable[0].Add("admire");

            WordsTable[0].Add("aerate");
            WordsTable[0].Add("afford");
            WordsTable[0].Add("alaska");
            WordsTable[0].Add("alexis");
            WordsTable[0].Add("alkane");
            WordsTable[0].Add("almond");
            WordsTable[0].Add("alyssa");
            WordsTable[0].Add("anchor");
            WordsTable[0].Add("andrew");
            WordsTable[0].Add("apollo");
            WordsTable[0].Add("appeal");
            WordsTable[0].Add("applet");
            WordsTable[0].Add("assets");
            WordsTable[0].Add("athena");
            WordsTable[0].Add("athens");
            WordsTable[0].Add("austin");
            WordsTable[0].Add("avatar");

            // 7-letter 'a' words take indexes 81 to 103, pair (7,81). This is the last 'a' run a
            // GetWord length range can reach, because MaxLen is clamped to at most 7.
            WordsTable[0].Add("abaisee");
            WordsTable[0].Add("abandon");
            WordsTable[0].Add("abashed");
            WordsTable[0].Add("abigail");
            WordsTable[0].Add("abusive");
            WordsTable[0].Add("abysmal");
            WordsTable[0].Add("account");
            WordsTable[0].Add("address");
            WordsTable[0].Add("admirer");
            WordsTable[0].Add("advance");
            WordsTable[0].Add("airport");
            WordsTable[0].Add("alabama");
            WordsTable[0].Add("alchemy");
            WordsTable[0].Add("amorous");
            WordsTable[0].Add("analyst");
            WordsTable[0].Add("anchovy");
            WordsTable[0].Add("antenna");
            WordsTable[0].Add("anthems");
            WordsTable[0].Add("apricot");
            WordsTable[0].Add("artemis");
            WordsTable[0].Add("atlanta");
            WordsTable[0].Add("attempt");
            WordsTable[0].Add("avocado");     

            // 8-letter 'a' words start at index 104, which is the exclusive end of any 'a' range
            // whose MaxLen is 7.
            WordsTable[0].Add("abdicate");
            WordsTable[0].Add("aberrant");
            WordsTable[0].Add("abnormal");
            WordsTable[0].Add("abrasion");
            WordsTable[0].Add("abrasive");
            WordsTable[0].Add("abridged");
            WordsTable[0].Add("absolute");
            WordsTable[0].Add("abstract");
            WordsTable[0].Add("abstruse");
            WordsTable[0].Add("abundant");
            WordsTable[0].Add("academic");
            WordsTable[0].Add("acapulco");
            WordsTable[0].Add("accident");
            WordsTable[0].Add("accolade");
            WordsTable[0].Add("achilles");
            WordsTable[0].Add("aeration");
            WordsTable[0].Add("aldehyde");
            WordsTable[0].Add("appendix");
            WordsTable[0].Add("applause");
            WordsTable[0].Add("approach");
            WordsTable[0].Add("aquarius");
            WordsTable[0].Add("asperous");
            WordsTable[0].Add("attacker");

            WordsTable[0].Add("abatement");
            WordsTable[0].Add("ablutions");
            WordsTable[0].Add("abounding");
            WordsTable[0].Add("adoration");
            WordsTable[0].Add("adventure");
            WordsTable[0].Add("affection");
            WordsTable[0].Add("alexander");
            WordsTable[0].Add("alligator");
            WordsTable[0].Add("americano");
            WordsTable[0].Add("amorphous");
            WordsTable[0].Add("amsterdam");
            WordsTable[0].Add("anchorage");
            WordsTable[0].Add("andromeda");
            WordsTable[0].Add("aphrodite");
            WordsTable[0].Add("appetizer");
            WordsTable[0].Add("argentina");
            WordsTable[0].Add("artichoke");
            WordsTable[0].Add("attractor");
            WordsTable[0].Add("australia");
            WordsTable[0].Add("azeotrope");  

            WordsTable[0].Add("abominable");
            WordsTable[0].Add("abscission");
            WordsTable[0].Add("absolution");
            WordsTable[0].Add("absolutism");
            WordsTable[0].Add("accelerate");
            WordsTable[0].Add("accentuate");
            WordsTable[0].Add("acceptance");
            WordsTable[0].Add("accessible");
            WordsTable[0].Add("accomplish");
            WordsTable[0].Add("anadromous");
            WordsTable[0].Add("anamorphic");
            WordsTable[0].Add("anemometer");
            WordsTable[0].Add("antebellum");
            WordsTable[0].Add("antifreeze");
            WordsTable[0].Add("apprentice");     

            WordsTable[0].Add("abstraction");
            WordsTable[0].Add("acaulescent");

            WordsTable[0].Add("afghanistan");
            WordsTable[0].Add("albuquerque");

            // The last two 'a' words have 12 letters, at indexes 166 and 167. Slot 0 thus holds
            // 168 words, and the any-length retry picks among all of them with equal chance.
            WordsTable[0].Add("abolitionist");
            WordsTable[0].Add("accumulation");    

            // Slot 1 ('b') begins with the bare letter and ten 3-letter words at 1 to 10. Its
            // 4-letter run starts at 11 with 'baby', giving pairs (1,0), (3,1), (4,11).
            WordsTable[1].Add("b");
            WordsTable[1].Add("bad");
            WordsTable[1].Add("ban");
            WordsTable[1].Add("bar");
            WordsTable[1].Add("bat");
            WordsTable[1].Add("bed");
            WordsTable[1].Add("bee");
            WordsTable[1].Add("beg");
            WordsTable[1].Add("big");
            WordsTable[1].Add("bow");
            WordsTable[1].Add("bug");

            WordsTable[1].Add("baby");
            WordsTable[1].Add("bach");
            WordsTable[1].Add("bake");
            WordsTable[1].Add("balk");
            WordsTable[1].Add("balm");
            WordsTable[1].Add("bane");
            WordsTable[1].Add("bare");
            WordsTable[1].Add("bars");
            WordsTable[1].Add("bass");
            WordsTable[1].Add("bats");
            WordsTable[1].Add("beam");
            WordsTable[1].Add("bear");
            WordsTable[1].Add("beat");
            WordsTable[1].Add("beer");
            WordsTable[1].Add("beet");
            WordsTable[1].Add("bend");
            WordsTable[1].Add("bind");
            WordsTable[1].Add("blog");
            WordsTable[1].Add("blow");
            WordsTable[1].Add("blue");
            WordsTable[1].Add("bomb");
            WordsTable[1].Add("bond");
            WordsTable[1].Add("book");
            WordsTable[1].Add("boot");
            WordsTable[1].Add("boss");
            WordsTable[1].Add("burn");
            WordsTable[1].Add("bush");
            WordsTable[1].Add("busy");

            // 5-letter 'b' words take 39 to 71, 6-letter 72 to 110, and 7-letter 111 to 146. A
            // 5-to-7 request on 'b' therefore draws from [39, 147), 108 words.
            WordsTable[1].Add("bacon");
            WordsTable[1].Add("badge");
            WordsTable[1].Add("badly");
            WordsTable[1].Add("bagel");
            WordsTable[1].Add("balls");
            WordsTable[1].Add("bandy");
            WordsTable[1].Add("basic");
            WordsTable[1].Add("baste");
            WordsTable[1].Add("beach");
            WordsTable[1].Add("beast");
            WordsTable[1].Add("begin");
            WordsTable[1].Add("belly");
            WordsTable[1].Add("binge");
            WordsTable[1].Add("birth");
            WordsTable[1].Add("black");
            WordsTable[1].Add("blank");
            WordsTable[1].Add("blind");
            WordsTable[1].Add("blitz");
            WordsTable[1].Add("bloop");
            WordsTable[1].Add("boast");
            WordsTable[1].Add("bogey");
            WordsTable[1].Add("bones");
            WordsTable[1].Add("books");
            WordsTable[1].Add("booth");
            WordsTable[1].Add("boots");
            WordsTable[1].Add("bosom");
            WordsTable[1].Add("brain");
            WordsTable[1].Add("brave");
            WordsTable[1].Add("bread");
            WordsTable[1].Add("break");
            WordsTable[1].Add("build");
            WordsTable[1].Add("bushy");
            WordsTable[1].Add("buxom");

            // 'baffie' at index 72 opens the 6-letter run of 'b'. This position is the exclusive
            // end of a range with max 5.
            WordsTable[1].Add("baffie");
            WordsTable[1].Add("bakery");
            WordsTable[1].Add("banana");
            WordsTable[1].Add("bandit");
            WordsTable[1].Add("banger");
            WordsTable[1].Add("banned");
            WordsTable[1].Add("basket");
            WordsTable[1].Add("beamer");
            WordsTable[1].Add("bearer");
            WordsTable[1].Add("beauty");
            WordsTable[1].Add("become");
            WordsTable[1].Add("beetle");
            WordsTable[1].Add("before");
            WordsTable[1].Add("beggar");
            WordsTable[1].Add("behave");
            WordsTable[1].Add("berlin");
            WordsTable[1].Add("biased");
            WordsTable[1].Add("birdie");
            WordsTable[1].Add("bishop");
            WordsTable[1].Add("bitter");
            WordsTable[1].Add("blouse");
            WordsTable[1].Add("boards");
            WordsTable[1].Add("bonnet");
            WordsTable[1].Add("bonnie");
            WordsTable[1].Add("bonsai");
            WordsTable[1].Add("booing");
            WordsTable[1].Add("boring");
            WordsTable[1].Add("boston");
            WordsTable[1].Add("boyish");
            WordsTable[1].Add("brakes");
            WordsTable[1].Add("bright");
            WordsTable[1].Add("broker");
            WordsTable[1].Add("buckle");
            WordsTable[1].Add("buffer");
            WordsTable[1].Add("bumper");
            WordsTable[1].Add("buskin");
            WordsTable[1].Add("busted");
            WordsTable[1].Add("butter");
            WordsTable[1].Add("button");

            // 'baboosh' at 111 opens the 7-letter run of 'b', the longest run a clamped GetWord
            // range can include.
            WordsTable[1].Add("baboosh");
            WordsTable[1].Add("baklava");
            WordsTable[1].Add("balance");
            WordsTable[1].Add("baleful");
            WordsTable[1].Add("balloon");
            WordsTable[1].Add("bandbox");
            WordsTable[1].Add("baskets");
            WordsTable[1].Add("batsman");
            WordsTable[1].Add("bauhaus");
            WordsTable[1].Add("bayonet");
            WordsTable[1].Add("bazooka");
            WordsTable[1].Add("beaming");
            WordsTable[1].Add("bearded");
            WordsTable[1].Add("beastly");
            WordsTable[1].Add("belgium");
            WordsTable[1].Add("beloved");
            WordsTable[1].Add("benches");
            WordsTable[1].Add("benzyne");
            WordsTable[1].Add("betting");
            WordsTable[1].Add("bikinis");
            WordsTable[1].Add("blowing");
            WordsTable[1].Add("blowout");
            WordsTable[1].Add("boating");
            WordsTable[1].Add("bologna");
            WordsTable[1].Add("bolting");
            WordsTable[1].Add("bouncer");
            WordsTable[1].Add("bouquet");
            WordsTable[1].Add("bracing");
            WordsTable[1].Add("brayden");
            WordsTable[1].Add("brianna");
            WordsTable[1].Add("brocade");
            WordsTable[1].Add("brother");
            WordsTable[1].Add("browser");
            WordsTable[1].Add("buggies");
            WordsTable[1].Add("burgers");
            WordsTable[1].Add("burrito");

            // 8-letter 'b' words start at 147. The range end is the start of the next longer run,
            // so these are left out of any 5-to-7 request even though they directly follow the
            // 7-letter words.
            WordsTable[1].Add("backdoor");
            WordsTable[1].Add("backdrop");
            WordsTable[1].Add("backfire");
            WordsTable[1].Add("backhand");
            WordsTable[1].Add("backspin");
            WordsTable[1].Add("backstab");
            WordsTable[1].Add("backstop");
            WordsTable[1].Add("badmouth");
            WordsTable[1].Add("baguette");
            WordsTable[1].Add("balachan");
            WordsTable[1].Add("baldness");
            WordsTable[1].Add("balloons");
            WordsTable[1].Add("ballroom");
            WordsTable[1].Add("baluster");
            WordsTable[1].Add("banality");
            WordsTable[1].Add("bankrupt");
            WordsTable[1].Add("barbaric");
            WordsTable[1].Add("barbeque");
            WordsTable[1].Add("baseball");
            WordsTable[1].Add("baseline");
            WordsTable[1].Add("bedecked");
            WordsTable[1].Add("beginner");
            WordsTable[1].Add("behavior");
            WordsTable[1].Add("benjamin");
            WordsTable[1].Add("bergamot");
            WordsTable[1].Add("beverage");
            WordsTable[1].Add("biarritz");
            WordsTable[1].Add("biennial");
            WordsTable[1].Add("biscuits");
            WordsTable[1].Add("blocking");
            WordsTable[1].Add("boybands");
            WordsTable[1].Add("breakout");
            WordsTable[1].Add("bricking");
            WordsTable[1].Add("broccoli");
            WordsTable[1].Add("brodiaea");
            WordsTable[1].Add("bucktail");
            WordsTable[1].Add("bungalow");
            WordsTable[1].Add("buttress");

            WordsTable[1].Add("backboard");
            WordsTable[1].Add("backcourt");
            WordsTable[1].Add("backswing");
            WordsTable[1].Add("bagginess");
            WordsTable[1].Add("ballerina");
            WordsTable[1].Add("baltimore");
            WordsTable[1].Add("bandwidth");
            WordsTable[1].Add("barcelona");
            WordsTable[1].Add("barracuda");
            WordsTable[1].Add("beautiful");
            WordsTable[1].Add("beethoven");
            WordsTable[1].Add("betrothed");
            WordsTable[1].Add("bleachers");
            WordsTable[1].Add("blueberry");
            WordsTable[1].Add("boyfriend");
            WordsTable[1].Add("bratwurst");
            WordsTable[1].Add("breakaway");
            WordsTable[1].Add("butterfly");

            WordsTable[1].Add("backcombed");
            WordsTable[1].Add("backspread");
            WordsTable[1].Add("bafflement");
            WordsTable[1].Add("baitcaster");
            WordsTable[1].Add("balderdash");
            WordsTable[1].Add("balustrade");
            WordsTable[1].Add("banishment");
            WordsTable[1].Add("bankruptcy");
            WordsTable[1].Add("basketball");
            WordsTable[1].Add("blackberry");
            WordsTable[1].Add("bracketing");

            WordsTable[1].Add("backstretch");
            WordsTable[1].Add("bellbottoms");
            WordsTable[1].Add("bureaucracy");

            WordsTable[1].Add("backbreaking");
            WordsTable[1].Add("blackrussian");
            WordsTable[1].Add("brassicaceae");       

            // Slot 2 ('c'): the bare letter, then eight 3-letter words at 1 to 8. A 3-to-3 request
            // on 'c' yields [1, 9), where 9 is the start of the 4-letter run.
            WordsTable[2].Add("c");
            WordsTable[2].Add("cab");
            WordsTable[2].Add("cap");
            WordsTable[2].Add("car");
            WordsTable[2].Add("cat");
            WordsTable[2].Add("cod");
            WordsTable[2].Add("cow");
            WordsTable[2].Add("cry");
            WordsTable[2].Add("cut");

            WordsTable[2].Add("cage");
            WordsTable[2].Add("cake");
            WordsTable[2].Add("call");
            WordsTable[2].Add("camp");
            WordsTable[2].Add("card");
            WordsTable[2].Add("cars");
            WordsTable[2].Add("cart");
            WordsTable[2].Add("case");
            WordsTable[2].Add("cash");
            WordsTable[2].Add("chic");
            WordsTable[2].Add("clap");
            WordsTable[2].Add("clip");
            WordsTable[2].Add("coal");
            WordsTable[2].Add("coat");
            WordsTable[2].Add("cody");
            WordsTable[2].Add("cold");
            WordsTable[2].Add("cook");
            WordsTable[2].Add("corn");

            // 'cabal' at 27 opens the 5-letter run of 'c', after eighteen 4-letter words at 9 to
            // 26. This run holds 48 words, 27 to 74.
            WordsTable[2].Add("cabal");
            WordsTable[2].Add("cabin");
            WordsTable[2].Add("cable");
            WordsTable[2].Add("caden");
            WordsTable[2].Add("cadet");
            WordsTable[2].Add("cagey");
            WordsTable[2].Add("cairo");
            WordsTable[2].Add("caleb");
            WordsTable[2].Add("camel");
            WordsTable[2].Add("cameo");
            WordsTable[2].Add("candy");
            WordsTable[2].Add("cards");
            WordsTable[2].Add("catch");
            WordsTable[2].Add("cause");
            WordsTable[2].Add("chack");
            WordsTable[2].Add("chair");
            WordsTable[2].Add("cheap");
            WordsTable[2].Add("check");
            WordsTable[2].Add("cheer");
            WordsTable[2].Add("chess");
            WordsTable[2].Add("chill");
            WordsTable[2].Add("china");
            WordsTable[2].Add("chips");
            WordsTable[2].Add("chloe");
            WordsTable[2].Add("choke");
            WordsTable[2].Add("chops");
            WordsTable[2].Add("cider");
            WordsTable[2].Add("circe");
            WordsTable[2].Add("class");
            WordsTable[2].Add("clean");
            WordsTable[2].Add("clear");
            WordsTable[2].Add("clogs");
            WordsTable[2].Add("close");
            WordsTable[2].Add("cloud");
            WordsTable[2].Add("clown");
            WordsTable[2].Add("clubs");
            WordsTable[2].Add("coach");
            WordsTable[2].Add("colon");
            WordsTable[2].Add("coral");
            WordsTable[2].Add("court");
            WordsTable[2].Add("cover");
            WordsTable[2].Add("crabs");
            WordsTable[2].Add("crazy");
            WordsTable[2].Add("crowd");
            WordsTable[2].Add("crush");
            WordsTable[2].Add("cupid");
            WordsTable[2].Add("cured");
            WordsTable[2].Add("curly");

            // 6-letter 'c' words take 75 to 117, 43 in all.
            WordsTable[2].Add("caddie");
            WordsTable[2].Add("cajole");
            WordsTable[2].Add("callus");
            WordsTable[2].Add("cambre");
            WordsTable[2].Add("campus");
            WordsTable[2].Add("canada");
            WordsTable[2].Add("canard");
            WordsTable[2].Add("cancer");
            WordsTable[2].Add("candle");
            WordsTable[2].Add("canker");
            WordsTable[2].Add("cannon");
            WordsTable[2].Add("caring");
            WordsTable[2].Add("carrot");
            WordsTable[2].Add("cashew");
            WordsTable[2].Add("cattle");
            WordsTable[2].Add("celery");
            WordsTable[2].Add("center");
            WordsTable[2].Add("chance");
            WordsTable[2].Add("change");
            WordsTable[2].Add("cheers");
            WordsTable[2].Add("cheese");
            WordsTable[2].Add("cherry");
            WordsTable[2].Add("cherub");
            WordsTable[2].Add("chopin");
            WordsTable[2].Add("cicada");
            WordsTable[2].Add("clutch");
            WordsTable[2].Add("coddle");
            WordsTable[2].Add("coffee");
            WordsTable[2].Add("comedy");
            WordsTable[2].Add("common");
            WordsTable[2].Add("connor");
            WordsTable[2].Add("cookie");
            WordsTable[2].Add("cooler");
            WordsTable[2].Add("corner");
            WordsTable[2].Add("couple");
            WordsTable[2].Add("cowboy");
            WordsTable[2].Add("crafts");
            WordsTable[2].Add("crater");
            WordsTable[2].Add("crease");
            WordsTable[2].Add("credit");
            WordsTable[2].Add("crimes");
            WordsTable[2].Add("cupola");
            WordsTable[2].Add("curler");

            // 7-letter 'c' words take 118 to 167, so a 5-to-7 request on 'c' spans [27, 168), 141
            // candidates.
            WordsTable[2].Add("cabbage");
            WordsTable[2].Add("cabinet");
            WordsTable[2].Add("cadence");
            WordsTable[2].Add("cadenza");
            WordsTable[2].Add("caliber");
            WordsTable[2].Add("callous");
            WordsTable[2].Add("calomel");
            WordsTable[2].Add("calzone");
            WordsTable[2].Add("cambium");
            WordsTable[2].Add("camping");
            WordsTable[2].Add("candles");
            WordsTable[2].Add("capstan");
            WordsTable[2].Add("captain");
            WordsTable[2].Add("careful");
            WordsTable[2].Add("carlins");
            WordsTable[2].Add("carrots");
            WordsTable[2].Add("carving");
            WordsTable[2].Add("castled");
            WordsTable[2].Add("castles");
            WordsTable[2].Add("catfish");
            WordsTable[2].Add("ceiling");
            WordsTable[2].Add("centaur");
            WordsTable[2].Add("central");
            WordsTable[2].Add("century");
            WordsTable[2].Add("cepheus");
            WordsTable[2].Add("charmed");
            WordsTable[2].Add("charmer");
            WordsTable[2].Add("cheated");
            WordsTable[2].Add("cherish");
            WordsTable[2].Add("chicago");
            WordsTable[2].Add("chicken");
            WordsTable[2].Add("chimera");
            WordsTable[2].Add("chipper");
            WordsTable[2].Add("choctaw");
            WordsTable[2].Add("chopine");
            WordsTable[2].Add("chronos");
            WordsTable[2].Add("clubbie");
            WordsTable[2].Add("cobbler");
            WordsTable[2].Add("coconut");
            WordsTable[2].Add("cologne");
            WordsTable[2].Add("comport");
            WordsTable[2].Add("conifer");
            WordsTable[2].Add("cooking");
            WordsTable[2].Add("cornice");
            WordsTable[2].Add("couples");
            WordsTable[2].Add("credits");
            WordsTable[2].Add("cricket");
            WordsTable[2].Add("cutlass");
            WordsTable[2].Add("cutline");
            WordsTable[2].Add("cyclops");

            // 'caboodle' at 168 opens the 8-letter run and ends every 'c' range whose max is 7.
            WordsTable[2].Add("caboodle");
            WordsTable[2].Add("calamity");
            WordsTable[2].Add("calcutta");
            WordsTable[2].Add("caldillo");
            WordsTable[2].Add("cerberus");
            WordsTable[2].Add("chainsaw");
            WordsTable[2].Add("chandler");
            WordsTable[2].Add("charging");
            WordsTable[2].Add("charming");
            WordsTable[2].Add("checkout");
            WordsTable[2].Add("cheerful");
            WordsTable[2].Add("cheering");
            WordsTable[2].Add("christie");
            WordsTable[2].Add("churning");
            WordsTable[2].Add("cimarosa");
            WordsTable[2].Add("cinnamon");
            WordsTable[2].Add("claymore");
            WordsTable[2].Add("climbing");
            WordsTable[2].Add("clubwear");
            WordsTable[2].Add("cocktail");
            WordsTable[2].Add("colorado");
            WordsTable[2].Add("computer");
            WordsTable[2].Add("cordovan");
            WordsTable[2].Add("cordwain");
            WordsTable[2].Add("cucumber");

            WordsTable[2].Add("cacophony");
            WordsTable[2].Add("calculate");
            WordsTable[2].Add("camcorder");
            WordsTable[2].Add("canonical");
            WordsTable[2].Add("carbanion");
            WordsTable[2].Add("carnation");
            WordsTable[2].Add("casserole");
            WordsTable[2].Add("celebrate");
            WordsTable[2].Add("centaurus");
            WordsTable[2].Add("childhood");
            WordsTable[2].Add("chlorosis");
            WordsTable[2].Add("chocolate");
            WordsTable[2].Add("civilized");
            WordsTable[2].Add("cockroach");
            WordsTable[2].Add("cockscomb");
            WordsTable[2].Add("columbine");
            WordsTable[2].Add("conceited");
            WordsTable[2].Add("cornbread");
            WordsTable[2].Add("courtship");
            WordsTable[2].Add("cranberry");
            WordsTable[2].Add("crocodile");

            WordsTable[2].Add("cadaverous");
            WordsTable[2].Add("calamitous");
            WordsTable[2].Add("california");
            WordsTable[2].Add("camouflage");
            WordsTable[2].Add("cannonball");
            WordsTable[2].Add("cantaloupe");
            WordsTable[2].Add("capitalism");
            WordsTable[2].Add("capitalist");
            WordsTable[2].Add("capitalize");
            WordsTable[2].Add("cappuccino");
            WordsTable[2].Add("capricious");
            WordsTable[2].Add("censorious");
            WordsTable[2].Add("centerline");
            WordsTable[2].Add("charitable");
            WordsTable[2].Add("conspiracy");
            WordsTable[2].Add("continuity");
            WordsTable[2].Add("contrarian");
            WordsTable[2].Add("cornflower");
            WordsTable[2].Add("crosscourt");
            WordsTable[2].Add("crossovers");

            WordsTable[2].Add("calculating");
            WordsTable[2].Add("campanulate");
            WordsTable[2].Add("capricornus");
            WordsTable[2].Add("catadromous");
            WordsTable[2].Add("caterpillar");
            WordsTable[2].Add("cauliflower");
            WordsTable[2].Add("celebration");
            WordsTable[2].Add("chlorophyll");
            WordsTable[2].Add("coffeemaker");
            WordsTable[2].Add("combination");
            WordsTable[2].Add("competition");
            WordsTable[2].Add("compression");
            WordsTable[2].Add("conditioner");
            WordsTable[2].Add("connecticut");
            WordsTable[2].Add("corniculate");
            WordsTable[2].Add("counterfeit");

            WordsTable[2].Add("cancellation");
            WordsTable[2].Add("collectivism");
            WordsTable[2].Add("conformation");
            WordsTable[2].Add("conversation");
            WordsTable[2].Add("cosmopolitan");             
            // 'chincerinchee' has 13 letters, more than the 12-letter words before it, so the
            // index records a pair here. 'counterattack', also 13, is then skipped.
            // 'caramelization' (14) gets the next pair, and 'counterpuncher', also 14, is skipped.
            // Skipped words still lie inside their run's span and can be drawn.
            WordsTable[2].Add("chincerinchee");


            WordsTable[2].Add("counterattack");
            WordsTable[2].Add("caramelization");             

            WordsTable[2].Add("counterpuncher");            

            // Slot 3 ('d'): six 3-letter words at 1 to 6. GetWord(3, 3) landing on 'd' returns one
            // of them from [1, 7), since 'dale' at 7 starts the 4-letter run.
            WordsTable[3].Add("d");
            WordsTable[3].Add("dab");
            WordsTable[3].Add("dad");
            WordsTable[3].Add("day");
            WordsTable[3].Add("dog");
            WordsTable[3].Add("dry");
            WordsTable[3].Add("dvd");

            WordsTable[3].Add("dale");
            WordsTable[3].Add("damp");
            WordsTable[3].Add("dark");
            WordsTable[3].Add("data");
            WordsTable[3].Add("date");
            WordsTable[3].Add("daub");
            WordsTable[3].Add("dawn");
            WordsTable[3].Add("dead");
            WordsTable[3].Add("deaf");
            WordsTable[3].Add("deal");
            WordsTable[3].Add("dear");
            WordsTable[3].Add("deep");
            WordsTable[3].Add("deer");
            WordsTable[3].Add("deke");
            WordsTable[3].Add("deny");
            WordsTable[3].Add("desk");
            WordsTable[3].Add("dill");
            WordsTable[3].Add("dine");
            WordsTable[3].Add("dirk");
            WordsTable[3].Add("dogs");
            WordsTable[3].Add("door");
            WordsTable[3].Add("dove");
            WordsTable[3].Add("down");
            WordsTable[3].Add("drag");
            WordsTable[3].Add("draw");
            WordsTable[3].Add("drop");
            WordsTable[3].Add("duke");
            WordsTable[3].Add("dull");
            WordsTable[3].Add("dump");
            WordsTable[3].Add("dune");
            WordsTable[3].Add("dunk");

            // 'daily' at 38 opens the 5-letter run of 'd', after thirty-one 4-letter words at 7 to
            // 37.
            WordsTable[3].Add("daily");
            WordsTable[3].Add("daisy");
            WordsTable[3].Add("dance");
            WordsTable[3].Add("dandy");
            WordsTable[3].Add("debit");
            WordsTable[3].Add("deity");
            WordsTable[3].Add("deuce");
            WordsTable[3].Add("disco");
            WordsTable[3].Add("donut");
            WordsTable[3].Add("doubt");
            WordsTable[3].Add("drama");
            WordsTable[3].Add("dress");
            WordsTable[3].Add("drink");
            WordsTable[3].Add("drive");
            WordsTable[3].Add("drums");
            WordsTable[3].Add("drunk");
            WordsTable[3].Add("dryad");
            WordsTable[3].Add("dryer");
            WordsTable[3].Add("dwarf");
            WordsTable[3].Add("dylan");

            WordsTable[3].Add("dagger");
            WordsTable[3].Add("dallas");
            WordsTable[3].Add("damage");
            WordsTable[3].Add("damask");
            WordsTable[3].Add("dances");
            WordsTable[3].Add("danger");
            WordsTable[3].Add("daphne");
            WordsTable[3].Add("dazzle");
            WordsTable[3].Add("deadly");
            WordsTable[3].Add("dearth");
            WordsTable[3].Add("denver");
            WordsTable[3].Add("desire");
            WordsTable[3].Add("dilute");
            WordsTable[3].Add("dimply");
            WordsTable[3].Add("dinger");
            WordsTable[3].Add("dinghy");
            WordsTable[3].Add("dinner");
            WordsTable[3].Add("dipper");
            WordsTable[3].Add("doctor");
            WordsTable[3].Add("domain");
            WordsTable[3].Add("donkey");
            WordsTable[3].Add("doosra");
            WordsTable[3].Add("dorade");
            WordsTable[3].Add("dragon");
            WordsTable[3].Add("drinks");
            WordsTable[3].Add("drowsy");

            // 7-letter 'd' words take 84 to 106, after 6-letter ones at 58 to 83. A 5-to-7 request
            // on 'd' spans [38, 107), 69 words.
            WordsTable[3].Add("dancers");
            WordsTable[3].Add("dancing");
            WordsTable[3].Add("daresay");
            WordsTable[3].Add("darling");
            WordsTable[3].Add("dawdler");
            WordsTable[3].Add("debussy");
            WordsTable[3].Add("defrost");
            WordsTable[3].Add("deglaze");
            WordsTable[3].Add("delight");
            WordsTable[3].Add("deliver");
            WordsTable[3].Add("demeter");
            WordsTable[3].Add("denmark");
            WordsTable[3].Add("depress");
            WordsTable[3].Add("dessert");
            WordsTable[3].Add("detroit");
            WordsTable[3].Add("diamond");
            WordsTable[3].Add("dickens");
            WordsTable[3].Add("digital");
            WordsTable[3].Add("disturb");
            WordsTable[3].Add("dolphin");
            WordsTable[3].Add("dormant");
            WordsTable[3].Add("dribble");
            WordsTable[3].Add("dynamic");

            // 'daiquiri' at 107 opens the 8-letter run of 'd'. Alphabetical order inside a run is
            // irrelevant; only the order of lengths matters to the index.
            WordsTable[3].Add("daiquiri");
            WordsTable[3].Add("daydream");
            WordsTable[3].Add("deadbeat");
            WordsTable[3].Add("deadhead");
            WordsTable[3].Add("deadlock");
            WordsTable[3].Add("deadness");
            WordsTable[3].Add("decrease");
            WordsTable[3].Add("delaware");
            WordsTable[3].Add("delivery");
            WordsTable[3].Add("demersal");
            WordsTable[3].Add("devotion");
            WordsTable[3].Add("dilatory");
            WordsTable[3].Add("dinosaur");
            WordsTable[3].Add("dionysus");
            WordsTable[3].Add("dividend");
            WordsTable[3].Add("dormancy");
            WordsTable[3].Add("download");
            WordsTable[3].Add("downsize");
            WordsTable[3].Add("downtown");
            WordsTable[3].Add("dribbler");
            WordsTable[3].Add("drinking");
            WordsTable[3].Add("duodenum");

            WordsTable[3].Add("daredevil");
            WordsTable[3].Add("deathtrap");
            WordsTable[3].Add("debauched");
            WordsTable[3].Add("deciduous");
            WordsTable[3].Add("defenders");
            WordsTable[3].Add("dehiscent");
            WordsTable[3].Add("dessicant");
            WordsTable[3].Add("deuterium");
            WordsTable[3].Add("dexterous");
            WordsTable[3].Add("difficult");
            WordsTable[3].Add("dorbeetle");
            WordsTable[3].Add("dragonfly");

            WordsTable[3].Add("daintiness");
            WordsTable[3].Add("decelerate");
            WordsTable[3].Add("decoration");
            WordsTable[3].Add("determined");
            WordsTable[3].Add("dirtballer");
            WordsTable[3].Add("dishwasher");
            WordsTable[3].Add("drivetrain");
            WordsTable[3].Add("dutillueux");

            WordsTable[3].Add("debarkation");
            WordsTable[3].Add("declaration");
            WordsTable[3].Add("desiccation");
            WordsTable[3].Add("dittersdorf");
            WordsTable[3].Add("doublespeak");
            WordsTable[3].Add("duplicitous");
            WordsTable[3].Add("dysphemistic");

            // 'decimalization' (14) follows the 12-letter word with no 13-letter word between. The
            // index has no 13 entry, so a range whose max is 13 ends at the same index as one
            // whose max is 12.
            WordsTable[3].Add("decimalization");

            // Slot 4 ('e'): three 3-letter words at 1 to 3 and fourteen 4-letter words at 4 to 17.
            // Then 5-letter words take 18 to 31, 6-letter 32 to 41, and 7-letter 42 to 61, so a
            // 5-to-7 request on 'e' spans [18, 62).
            WordsTable[4].Add("e");
            WordsTable[4].Add("eat");
            WordsTable[4].Add("ebb");
            WordsTable[4].Add("end");

            WordsTable[4].Add("earn");
            WordsTable[4].Add("ears");
            WordsTable[4].Add("east");
            WordsTable[4].Add("easy");
            WordsTable[4].Add("eddy");
            WordsTable[4].Add("edge");
            WordsTable[4].Add("edit");
            WordsTable[4].Add("ella");
            WordsTable[4].Add("emma");
            WordsTable[4].Add("ends");
            WordsTable[4].Add("eros");
            WordsTable[4].Add("even");
            WordsTable[4].Add("exit");
            WordsTable[4].Add("eyes");

            WordsTable[4].Add("eager");
            WordsTable[4].Add("eagle");
            WordsTable[4].Add("edict");
            WordsTable[4].Add("egypt");
            WordsTable[4].Add("elgar");
            WordsTable[4].Add("email");
            WordsTable[4].Add("emily");
            WordsTable[4].Add("empty");
            WordsTable[4].Add("enemy");
            WordsTable[4].Add("enter");
            WordsTable[4].Add("equal");
            WordsTable[4].Add("ethan");
            WordsTable[4].Add("exact");
            WordsTable[4].Add("extra");

            WordsTable[4].Add("edging");
            WordsTable[4].Add("effigy");
            WordsTable[4].Add("eggnog");
            WordsTable[4].Add("elated");
            WordsTable[4].Add("ending");
            WordsTable[4].Add("engine");
            WordsTable[4].Add("enough");
            WordsTable[4].Add("equity");
            WordsTable[4].Add("exacta");
            WordsTable[4].Add("expand");

            WordsTable[4].Add("earnest");
            WordsTable[4].Add("earning");
            WordsTable[4].Add("echelon");
            WordsTable[4].Add("ecstasy");
            WordsTable[4].Add("elastic");
            WordsTable[4].Add("elderly");
            WordsTable[4].Add("elegant");
            WordsTable[4].Add("elitism");
            WordsTable[4].Add("embargo");
            WordsTable[4].Add("embrace");
            WordsTable[4].Add("emotion");
            WordsTable[4].Add("england");
            WordsTable[4].Add("enraged");
            WordsTable[4].Add("entropy");
            WordsTable[4].Add("estuary");
            WordsTable[4].Add("eustoma");
            WordsTable[4].Add("evening");
            WordsTable[4].Add("exhaust");
            WordsTable[4].Add("explode");
            WordsTable[4].Add("eyelids");

            WordsTable[4].Add("eastlake");
            WordsTable[4].Add("efficacy");
            WordsTable[4].Add("effusion");
            WordsTable[4].Add("eggplant");
            WordsTable[4].Add("elephant");
            WordsTable[4].Add("eligible");
            WordsTable[4].Add("emulsion");
            WordsTable[4].Add("enamored");
            WordsTable[4].Add("envelope");
            WordsTable[4].Add("epiphyte");
            WordsTable[4].Add("espalier");
            WordsTable[4].Add("ethernet");
            WordsTable[4].Add("exchange");
            WordsTable[4].Add("exercise");
            WordsTable[4].Add("extranet");

            WordsTable[4].Add("earthling");
            WordsTable[4].Add("earthwork");
            WordsTable[4].Add("easygoing");
            WordsTable[4].Add("eccentric");
            WordsTable[4].Add("effective");
            WordsTable[4].Add("elaborate");
            WordsTable[4].Add("elocution");
            WordsTable[4].Add("elongated");
            WordsTable[4].Add("eloquence");
            WordsTable[4].Add("embryonic");
            WordsTable[4].Add("emotional");
            WordsTable[4].Add("eshopping");
            WordsTable[4].Add("eurodance");
            WordsTable[4].Add("evergreen");
            WordsTable[4].Add("everybody"); 

            WordsTable[4].Add("ebullience");
            WordsTable[4].Add("economical");
            WordsTable[4].Add("electorate");
            WordsTable[4].Add("emaciation");
            WordsTable[4].Add("embittered");
            WordsTable[4].Add("embrasures");
            WordsTable[4].Add("encryption");
            WordsTable[4].Add("endearment");
            WordsTable[4].Add("equivolume");
            // 'eclecticism' is the first 11-letter 'e' word and sits in the same group as the
            // 10-letter ones without a blank line. What counts for the index is only that its
            // length is greater than the last recorded one.
            WordsTable[4].Add("eclecticism");
            WordsTable[4].Add("elucidation");
            WordsTable[4].Add("engineering");
            WordsTable[4].Add("expectation");
            WordsTable[4].Add("extroverted");

            WordsTable[4].Add("emancipation");
            WordsTable[4].Add("effervescence");
            WordsTable[4].Add("entomophilous");

            // Slot 5 ('f'): eight 3-letter words at 1 to 8, then thirty-four 4-letter words at 9
            // to 42.
            WordsTable[5].Add("f");
            WordsTable[5].Add("fan");
            WordsTable[5].Add("fat");
            WordsTable[5].Add("few");
            WordsTable[5].Add("fit");
            WordsTable[5].Add("fly");
            WordsTable[5].Add("fox");
            WordsTable[5].Add("fun");
            WordsTable[5].Add("fur");

            WordsTable[5].Add("face");
            WordsTable[5].Add("fact");
            WordsTable[5].Add("fade");
            WordsTable[5].Add("fail");
            WordsTable[5].Add("fair");
            WordsTable[5].Add("fall");
            WordsTable[5].Add("fast");
            WordsTable[5].Add("fate");
            WordsTable[5].Add("faun");
            WordsTable[5].Add("fear");
            WordsTable[5].Add("feed");
            WordsTable[5].Add("feet");
            WordsTable[5].Add("fido");
            WordsTable[5].Add("fifi");
            WordsTable[5].Add("file");
            WordsTable[5].Add("fill");
            WordsTable[5].Add("find");
            WordsTable[5].Add("fine");
            WordsTable[5].Add("fire");
            WordsTable[5].Add("fish");
            WordsTable[5].Add("flat");
            WordsTable[5].Add("flea");
            WordsTable[5].Add("flop");
            WordsTable[5].Add("foam");
            WordsTable[5].Add("folk");
            WordsTable[5].Add("food");
            WordsTable[5].Add("fork");
            WordsTable[5].Add("foul");
            WordsTable[5].Add("free");
            WordsTable[5].Add("fuel");
            WordsTable[5].Add("full");
            WordsTable[5].Add("fury");
            WordsTable[5].Add("fuse");
            WordsTable[5].Add("fuss");

            // 'fable' at 43 opens the 5-letter run of 'f', which ends at 70.
            WordsTable[5].Add("fable");
            WordsTable[5].Add("facet");
            WordsTable[5].Add("fairy");
            WordsTable[5].Add("false");
            WordsTable[5].Add("fancy");
            WordsTable[5].Add("fault");
            WordsTable[5].Add("feast");
            WordsTable[5].Add("feign");
            WordsTable[5].Add("feint");
            WordsTable[5].Add("felix");
            WordsTable[5].Add("field");
            WordsTable[5].Add("fiery");
            WordsTable[5].Add("fifer");
            WordsTable[5].Add("fight");
            WordsTable[5].Add("first");
            WordsTable[5].Add("flail");
            WordsTable[5].Add("flirt");
            WordsTable[5].Add("floor");
            WordsTable[5].Add("flutz");
            WordsTable[5].Add("forks");
            WordsTable[5].Add("forum");
            WordsTable[5].Add("fraud");
            WordsTable[5].Add("fresh");
            WordsTable[5].Add("fries");
            WordsTable[5].Add("front");
            WordsTable[5].Add("funds");
            WordsTable[5].Add("fungo");
            WordsTable[5].Add("funny");

            // 6-letter 'f' words take 71 to 90.
            WordsTable[5].Add("facade");
            WordsTable[5].Add("family");
            WordsTable[5].Add("father");
            WordsTable[5].Add("fender");
            WordsTable[5].Add("ferret");
            WordsTable[5].Add("fetish");
            WordsTable[5].Add("feudal");
            WordsTable[5].Add("fiance");
            WordsTable[5].Add("filial");
            WordsTable[5].Add("fillet");
            WordsTable[5].Add("finger");
            WordsTable[5].Add("fiscal");
            WordsTable[5].Add("flight");
            WordsTable[5].Add("flower");
            WordsTable[5].Add("forget");
            WordsTable[5].Add("formal");
            WordsTable[5].Add("france");
            WordsTable[5].Add("friend");
            WordsTable[5].Add("frieze");
            WordsTable[5].Add("fumble");

            // 7-letter 'f' words take 91 to 111, so a 5-to-7 request on 'f' draws from [43, 112),
            // 69 words.
            WordsTable[5].Add("faceoff");
            WordsTable[5].Add("fallout");
            WordsTable[5].Add("fascism");
            WordsTable[5].Add("favored");
            WordsTable[5].Add("feldman");
            WordsTable[5].Add("fenland");
            WordsTable[5].Add("festoon");
            WordsTable[5].Add("fidgety");
            WordsTable[5].Add("finesse");
            WordsTable[5].Add("firefly");
            WordsTable[5].Add("fissure");
            WordsTable[5].Add("flipper");
            WordsTable[5].Add("florida");
            WordsTable[5].Add("flowers");
            WordsTable[5].Add("footage");
            WordsTable[5].Add("forever");
            WordsTable[5].Add("forward");
            WordsTable[5].Add("frankel");
            WordsTable[5].Add("friends");
            WordsTable[5].Add("fulfill");
            WordsTable[5].Add("furious");

            WordsTable[5].Add("fabulous");
            WordsTable[5].Add("fanlight");
            WordsTable[5].Add("february");
            WordsTable[5].Add("feelings");
            WordsTable[5].Add("felicity");
            WordsTable[5].Add("feminism");
            WordsTable[5].Add("fetching");
            WordsTable[5].Add("feverfew");
            WordsTable[5].Add("finished");
            WordsTable[5].Add("flatfoot");
            WordsTable[5].Add("flounder");
            WordsTable[5].Add("flywheel");
            WordsTable[5].Add("folicles");
            WordsTable[5].Add("fondness");
            WordsTable[5].Add("football");
            WordsTable[5].Add("forehand");
            WordsTable[5].Add("forkball");
            WordsTable[5].Add("foxglove");
            // 'fireplace' opens the 9-letter run of 'f' directly after the 8-letter run, without a
            // blank line. Because 9 is greater than 8, the index gets a new pair at this position.
            WordsTable[5].Add("fireplace");
            WordsTable[5].Add("fireworks");
            WordsTable[5].Add("flagstick");
            WordsTable[5].Add("flashabou");
            WordsTable[5].Add("formation");
            WordsTable[5].Add("franchise");
            WordsTable[5].Add("fricassee");
            WordsTable[5].Add("fungicide");

            WordsTable[5].Add("fabricated");
            WordsTable[5].Add("fastigiate");
            WordsTable[5].Add("federalist");
            WordsTable[5].Add("filibuster");
            WordsTable[5].Add("flamboyant");
            WordsTable[5].Add("foursquare");
            WordsTable[5].Add("friendship");
            WordsTable[5].Add("frontcourt");

            WordsTable[5].Add("fabrication");
            WordsTable[5].Add("festivities");
            WordsTable[5].Add("firefighter");
            WordsTable[5].Add("fundamental");

            WordsTable[5].Add("facilitation");
            WordsTable[5].Add("fluorescence");
            WordsTable[5].Add("furfuraceous");      

            WordsTable[5].Add("fundamentally");            

            // Slot 6 ('g'): seven 3-letter words at 1 to 7 and sixteen 4-letter words at 8 to 23.
            // A 3-to-4 request on 'g' draws from [1, 24).
            WordsTable[6].Add("g");
            WordsTable[6].Add("gab");
            WordsTable[6].Add("gag");
            WordsTable[6].Add("gas");
            WordsTable[6].Add("get");
            WordsTable[6].Add("gin");
            WordsTable[6].Add("gun");
            WordsTable[6].Add("guy");

            WordsTable[6].Add("gaia");
            WordsTable[6].Add("gain");
            WordsTable[6].Add("gale");
            WordsTable[6].Add("game");
            WordsTable[6].Add("gear");
            WordsTable[6].Add("geta");
            WordsTable[6].Add("gift");
            WordsTable[6].Add("girl");
            WordsTable[6].Add("give");
            WordsTable[6].Add("glad");
            WordsTable[6].Add("gone");
            WordsTable[6].Add("good");
            WordsTable[6].Add("gram");
            WordsTable[6].Add("gray");
            WordsTable[6].Add("grin");
            WordsTable[6].Add("guys");

            WordsTable[6].Add("gabby");
            WordsTable[6].Add("gaily");
            WordsTable[6].Add("galop");
            WordsTable[6].Add("games");
            WordsTable[6].Add("gamut");
            WordsTable[6].Add("gawky");
            WordsTable[6].Add("genie");
            WordsTable[6].Add("gifts");
            WordsTable[6].Add("girls");
            WordsTable[6].Add("glare");
            WordsTable[6].Add("gnome");
            WordsTable[6].Add("grace");
            WordsTable[6].Add("graft");
            WordsTable[6].Add("grass");
            WordsTable[6].Add("gravy");
            WordsTable[6].Add("green");
            WordsTable[6].Add("grill");
            WordsTable[6].Add("grind");
            WordsTable[6].Add("group");
            WordsTable[6].Add("guard");
            WordsTable[6].Add("guava");
            WordsTable[6].Add("guest");
            WordsTable[6].Add("gulls");
            WordsTable[6].Add("guppy");

            WordsTable[6].Add("gadget");
            WordsTable[6].Add("gaggle");
            WordsTable[6].Add("gallop");
            WordsTable[6].Add("galore");
            WordsTable[6].Add("gamble");
            WordsTable[6].Add("gander");
            WordsTable[6].Add("garden");
            WordsTable[6].Add("garish");
            WordsTable[6].Add("garlic");
            WordsTable[6].Add("gather");
            WordsTable[6].Add("gemini");
            WordsTable[6].Add("geneva");
            WordsTable[6].Add("gentle");
            WordsTable[6].Add("gentry");
            WordsTable[6].Add("girdle");
            WordsTable[6].Add("glossy");
            WordsTable[6].Add("golfer");
            WordsTable[6].Add("googie");
            WordsTable[6].Add("gothic");
            WordsTable[6].Add("grapes");
            WordsTable[6].Add("greece");
            WordsTable[6].Add("ground");
            WordsTable[6].Add("grumpy");
            WordsTable[6].Add("grunge");
            WordsTable[6].Add("guitar");
            WordsTable[6].Add("gutter");

            WordsTable[6].Add("gaining");
            WordsTable[6].Add("gallant");
            WordsTable[6].Add("ganache");
            WordsTable[6].Add("gaseous");
            WordsTable[6].Add("general");
            WordsTable[6].Add("generic");
            WordsTable[6].Add("georgia");
            WordsTable[6].Add("germany");
            WordsTable[6].Add("ghastly");
            WordsTable[6].Add("gimmick");
            WordsTable[6].Add("glimpse");
            WordsTable[6].Add("gouging");
            WordsTable[6].Add("granted");
            WordsTable[6].Add("grantee");
            WordsTable[6].Add("gravels");
            WordsTable[6].Add("grenade");
            WordsTable[6].Add("griffin");
            WordsTable[6].Add("grinder");

            WordsTable[6].Add("gabrieli");
            WordsTable[6].Add("galactic");
            WordsTable[6].Add("gameball");
            WordsTable[6].Add("gargoyle");
            WordsTable[6].Add("gazunder");
            WordsTable[6].Add("generous");
            WordsTable[6].Add("gershwin");
            WordsTable[6].Add("gigantic");
            WordsTable[6].Add("goalpost");
            WordsTable[6].Add("goldfish");
            WordsTable[6].Add("graphite");

            WordsTable[6].Add("gardening");
            WordsTable[6].Add("gearstick");
            WordsTable[6].Add("germinate");
            WordsTable[6].Add("gibberish");
            WordsTable[6].Add("ginormous");
            WordsTable[6].Add("goosefoot");
            WordsTable[6].Add("grandiose");
            WordsTable[6].Add("grandsire");

            WordsTable[6].Add("gangrenous");
            WordsTable[6].Add("generosity");
            WordsTable[6].Add("girlfriend");
            WordsTable[6].Add("goalkeeper");
            WordsTable[6].Add("government");
            WordsTable[6].Add("grapevines");
            WordsTable[6].Add("groundsman");
            WordsTable[6].Add("guillotine");

            WordsTable[6].Add("germination");

            WordsTable[6].Add("glaucescent");
            WordsTable[6].Add("grasshopper");
            WordsTable[6].Add("groundstroke");               

            WordsTable[6].Add("globalization");          

            // Slot 7 ('h'): four 3-letter words at 1 to 4, then twenty-seven 4-letter words from 5
            // to 31.
            WordsTable[7].Add("h");
            WordsTable[7].Add("ham");
            WordsTable[7].Add("hat");
            WordsTable[7].Add("hit");
            WordsTable[7].Add("hot");

            WordsTable[7].Add("hack");
            WordsTable[7].Add("hail");
            WordsTable[7].Add("halt");
            WordsTable[7].Add("hand");
            WordsTable[7].Add("hard");
            WordsTable[7].Add("hate");
            WordsTable[7].Add("have");
            WordsTable[7].Add("head");
            WordsTable[7].Add("heal");
            WordsTable[7].Add("hear");
            WordsTable[7].Add("heat");
            WordsTable[7].Add("heel");
            WordsTable[7].Add("help");
            WordsTable[7].Add("hera");
            WordsTable[7].Add("high");
            WordsTable[7].Add("hike");
            WordsTable[7].Add("hind");
            WordsTable[7].Add("hint");
            WordsTable[7].Add("hold");
            WordsTable[7].Add("hole");
            WordsTable[7].Add("home");
            WordsTable[7].Add("hood");
            WordsTable[7].Add("hope");
            WordsTable[7].Add("howl");
            WordsTable[7].Add("hugo");
            WordsTable[7].Add("hula");
            WordsTable[7].Add("hull");

            WordsTable[7].Add("habit");
            WordsTable[7].Add("hades");
            WordsTable[7].Add("hairy");
            WordsTable[7].Add("happy");
            WordsTable[7].Add("harpy");
            WordsTable[7].Add("harsh");
            WordsTable[7].Add("haydn");
            WordsTable[7].Add("heart");
            WordsTable[7].Add("heath");
            WordsTable[7].Add("heavy");
            WordsTable[7].Add("hedge");
            WordsTable[7].Add("heels");
            WordsTable[7].Add("hefty");
            WordsTable[7].Add("honey");
            WordsTable[7].Add("honor");
            WordsTable[7].Add("horse");
            WordsTable[7].Add("hound");
            WordsTable[7].Add("house");
            WordsTable[7].Add("hover");
            WordsTable[7].Add("hydra");

            WordsTable[7].Add("hacker");
            WordsTable[7].Add("hailey");
            WordsTable[7].Add("hammer");
            WordsTable[7].Add("handel");
            WordsTable[7].Add("hannah");
            WordsTable[7].Add("harden");
            WordsTable[7].Add("health");
            WordsTable[7].Add("hearth");
            WordsTable[7].Add("heater");
            WordsTable[7].Add("heroic");
            WordsTable[7].Add("hiatus");
            WordsTable[7].Add("highly");
            WordsTable[7].Add("hiring");
            WordsTable[7].Add("hitter");
            WordsTable[7].Add("hollow");
            WordsTable[7].Add("honors");
            WordsTable[7].Add("horace");
            WordsTable[7].Add("hudson");
            WordsTable[7].Add("humans");
            WordsTable[7].Add("hunter");
            WordsTable[7].Add("hurler");

            WordsTable[7].Add("haddock");
            WordsTable[7].Add("halberd");
            WordsTable[7].Add("halibut");
            WordsTable[7].Add("handful");
            WordsTable[7].Add("handgun");
            WordsTable[7].Add("hearsay");
            WordsTable[7].Add("heedful");
            WordsTable[7].Add("herring");
            WordsTable[7].Add("holding");
            WordsTable[7].Add("honking");
            WordsTable[7].Add("hoodoos");
            WordsTable[7].Add("hooking");
            WordsTable[7].Add("hoppers");
            WordsTable[7].Add("hostile");
            WordsTable[7].Add("hotfoot");
            WordsTable[7].Add("hothead");
            WordsTable[7].Add("houston");
            WordsTable[7].Add("humdrum");
            WordsTable[7].Add("husband");

            WordsTable[7].Add("halation");
            WordsTable[7].Add("halfback");
            WordsTable[7].Add("handicap");
            WordsTable[7].Add("hardboot");
            WordsTable[7].Add("hardware");
            WordsTable[7].Add("hedonism");
            WordsTable[7].Add("hegemony");
            WordsTable[7].Add("hercules");
            WordsTable[7].Add("hermetic");
            WordsTable[7].Add("homepage");
            WordsTable[7].Add("homespun");
            WordsTable[7].Add("honduras");
            WordsTable[7].Add("honolulu");
            WordsTable[7].Add("howitzer");

            WordsTable[7].Add("habitable");
            WordsTable[7].Add("hamburger");
            WordsTable[7].Add("handiwork");
            WordsTable[7].Add("happiness");
            WordsTable[7].Add("hemingway");
            WordsTable[7].Add("herculean");
            WordsTable[7].Add("heuristic");
            WordsTable[7].Add("honeymoon");
            WordsTable[7].Add("hotheaded");
            WordsTable[7].Add("hurricane");
            WordsTable[7].Add("hydration");
            WordsTable[7].Add("hydraulic");

            WordsTable[7].Add("habitation");
            WordsTable[7].Add("headlights");
            WordsTable[7].Add("heartbreak");
            WordsTable[7].Add("heartthrob");
            WordsTable[7].Add("helicopter");
            WordsTable[7].Add("herbaceous");
            WordsTable[7].Add("hodgepodge");
            WordsTable[7].Add("horrendous");
            WordsTable[7].Add("humidifier");

            WordsTable[7].Add("histrionics");
            WordsTable[7].Add("hydrocarbon");
            WordsTable[7].Add("hydroponics");

            WordsTable[7].Add("hemiparasite");
            WordsTable[7].Add("hippopotamus");

            WordsTable[7].Add("hallucination");            

            // Slot 8 ('i'): five 3-letter words at 1 to 5 and five 4-letter words at 6 to 10.
            // 'ibert' at 11 opens the 5-letter run inside the same group of Add calls.
            WordsTable[8].Add("i");
            WordsTable[8].Add("ice");
            WordsTable[8].Add("icy");
            WordsTable[8].Add("ilk");
            WordsTable[8].Add("ill");
            WordsTable[8].Add("isp");

            WordsTable[8].Add("iced");
            WordsTable[8].Add("icon");
            WordsTable[8].Add("idea");
            WordsTable[8].Add("idle");
            WordsTable[8].Add("iowa");
            WordsTable[8].Add("ibert");
            WordsTable[8].Add("icing");
            WordsTable[8].Add("image");
            WordsTable[8].Add("irons");
            WordsTable[8].Add("issue");
            WordsTable[8].Add("italy");

            WordsTable[8].Add("icicle");
            WordsTable[8].Add("ignite");
            WordsTable[8].Add("immune");
            WordsTable[8].Add("import");
            WordsTable[8].Add("indeed");
            WordsTable[8].Add("inside");
            WordsTable[8].Add("insole");
            WordsTable[8].Add("instep");
            WordsTable[8].Add("invite");
            WordsTable[8].Add("israel");

            WordsTable[8].Add("iciness");
            WordsTable[8].Add("idolize");
            WordsTable[8].Add("illegal");
            WordsTable[8].Add("impasse");
            WordsTable[8].Add("impress");
            WordsTable[8].Add("improve");
            WordsTable[8].Add("incense");
            WordsTable[8].Add("include");
            WordsTable[8].Add("inhibit");

            WordsTable[8].Add("idealist");
            WordsTable[8].Add("idiolect");
            WordsTable[8].Add("ignition");
            WordsTable[8].Add("ignominy");
            WordsTable[8].Add("ignorant");
            WordsTable[8].Add("illinois");
            WordsTable[8].Add("illusion");
            WordsTable[8].Add("impolite");
            WordsTable[8].Add("indirect");
            WordsTable[8].Add("indurate");
            WordsTable[8].Add("infusion");
            WordsTable[8].Add("injector");
            WordsTable[8].Add("internet");
            WordsTable[8].Add("intranet");
            WordsTable[8].Add("isabella");
            WordsTable[8].Add("ishiguro");
            WordsTable[8].Add("isotopes");

            WordsTable[8].Add("identical");
            WordsTable[8].Add("illogical");
            WordsTable[8].Add("immediacy");
            WordsTable[8].Add("impassive");
            WordsTable[8].Add("incorrect");
            WordsTable[8].Add("indemnify");
            WordsTable[8].Add("indicator");
            WordsTable[8].Add("indonesia");
            WordsTable[8].Add("insertion");
            WordsTable[8].Add("internode");
            WordsTable[8].Add("intestine");

            WordsTable[8].Add("iconoclast");
            WordsTable[8].Add("illustrate");
            WordsTable[8].Add("imbricated");
            WordsTable[8].Add("immaculate");
            WordsTable[8].Add("imperative");
            WordsTable[8].Add("incomplete");
            WordsTable[8].Add("ineligible");
            WordsTable[8].Add("instructor");

            WordsTable[8].Add("idolization");
            WordsTable[8].Add("illustrious");
            WordsTable[8].Add("impeachment");
            WordsTable[8].Add("impetuosity");
            WordsTable[8].Add("infatuation");
            WordsTable[8].Add("inheritance");
            WordsTable[8].Add("interesting");
            WordsTable[8].Add("introverted");
            WordsTable[8].Add("invitations");

            WordsTable[8].Add("indianapolis");
            WordsTable[8].Add("intellectual");
            WordsTable[8].Add("intermission");
            WordsTable[8].Add("invitational");
            WordsTable[8].Add("isolationism");
            WordsTable[8].Add("internetphone");

            WordsTable[8].Add("identification");  

            // Slot 9 ('j') holds 66 words: seven 3-letter words at 1 to 7, twelve 4-letter at 8 to
            // 19, and twelve 5-letter at 20 to 31. Its chance of being the starting letter in
            // GetAtoZ is 66 divided by the total of all 26 lists.
            WordsTable[9].Add("j");
            WordsTable[9].Add("jab");
            WordsTable[9].Add("jam");
            WordsTable[9].Add("jar");
            WordsTable[9].Add("job");
            WordsTable[9].Add("jog");
            WordsTable[9].Add("jot");
            WordsTable[9].Add("joy");

            WordsTable[9].Add("jack");
            WordsTable[9].Add("jail");
            WordsTable[9].Add("jape");
            WordsTable[9].Add("jazz");
            WordsTable[9].Add("jill");
            WordsTable[9].Add("jinx");
            WordsTable[9].Add("jive");
            WordsTable[9].Add("jock");
            WordsTable[9].Add("joke");
            WordsTable[9].Add("jump");
            WordsTable[9].Add("junk");
            WordsTable[9].Add("just");

            WordsTable[9].Add("jacob");
            WordsTable[9].Add("jaded");
            WordsTable[9].Add("jaffa");
            WordsTable[9].Add("james");
            WordsTable[9].Add("japan");
            WordsTable[9].Add("jeans");
            WordsTable[9].Add("jokes");
            WordsTable[9].Add("joyce");
            WordsTable[9].Add("juice");
            WordsTable[9].Add("juicy");
            WordsTable[9].Add("jumpy");
            WordsTable[9].Add("junta");

            WordsTable[9].Add("jacket");
            WordsTable[9].Add("jasper");
            WordsTable[9].Add("jayden");
            WordsTable[9].Add("joshua");
            WordsTable[9].Add("judder");
            WordsTable[9].Add("juggle");
            WordsTable[9].Add("jumble");
            WordsTable[9].Add("junior");
            WordsTable[9].Add("junket");
            WordsTable[9].Add("justly");

            WordsTable[9].Add("jackpot");
            WordsTable[9].Add("jackson");
            WordsTable[9].Add("jamaica");
            WordsTable[9].Add("jamming");
            WordsTable[9].Add("jealous");
            WordsTable[9].Add("jewfish");
            WordsTable[9].Add("jitters");
            WordsTable[9].Add("jogging");
            WordsTable[9].Add("journey");
            WordsTable[9].Add("juggler");
            WordsTable[9].Add("justice");
            WordsTable[9].Add("justify");

            WordsTable[9].Add("jaggedly");
            WordsTable[9].Add("jamboree");
            WordsTable[9].Add("judgment");
            WordsTable[9].Add("julienne");
            WordsTable[9].Add("juncture");
            WordsTable[9].Add("juvenile");

            WordsTable[9].Add("junciform");

            WordsTable[9].Add("jeopardize");
            WordsTable[9].Add("jocularity");
            WordsTable[9].Add("jacksonville");
            WordsTable[9].Add("jollification");

            // The last 'j' word is at index 65. The 'k' block follows without a blank line, and
            // the slot number in each Add keeps the two lists apart.
            WordsTable[9].Add("juxtaposition"); 
            // Slot 10 ('k'): 'key' is its only 3-letter word, at index 1, and 'keel' at 2 starts
            // the 4-letter run. GetWord(3, 3) on 'k' therefore gets the span [1, 2) and always
            // returns 'key'.
            WordsTable[10].Add("k");
            WordsTable[10].Add("key");
            WordsTable[10].Add("keel");
            WordsTable[10].Add("keen");
            WordsTable[10].Add("keep");
            WordsTable[10].Add("kick");
            WordsTable[10].Add("kids");
            WordsTable[10].Add("kill");
            WordsTable[10].Add("kind");
            WordsTable[10].Add("king");
            WordsTable[10].Add("kiss");
            WordsTable[10].Add("kiwi");
            WordsTable[10].Add("knee");
            WordsTable[10].Add("know");

            WordsTable[10].Add("kafka");
            WordsTable[10].Add("kaput");
            WordsTable[10].Add("kendo");
            WordsTable[10].Add("kites");
            WordsTable[10].Add("knead");
            WordsTable[10].Add("knife");
            WordsTable[10].Add("knock");
            WordsTable[10].Add("korea");
            WordsTable[10].Add("kudos");

            WordsTable[10].Add("kabkab");
            WordsTable[10].Add("kansas");
            WordsTable[10].Add("kaylee");
            WordsTable[10].Add("kelvin");
            WordsTable[10].Add("kevels");
            WordsTable[10].Add("kicker");
            WordsTable[10].Add("kidnap");
            WordsTable[10].Add("kidney");
            WordsTable[10].Add("killer");
            WordsTable[10].Add("kimchi");
            WordsTable[10].Add("kindle");
            WordsTable[10].Add("knight");
            WordsTable[10].Add("knives");

            WordsTable[10].Add("kaitlyn");
            WordsTable[10].Add("keynote");
            WordsTable[10].Add("kickoff");
            WordsTable[10].Add("kidding");
            WordsTable[10].Add("killjoy");
            WordsTable[10].Add("kindred");
            WordsTable[10].Add("kinetic");
            WordsTable[10].Add("kinking");
            WordsTable[10].Add("kissing");
            WordsTable[10].Add("kitchen");
            WordsTable[10].Add("knotted");
            WordsTable[10].Add("knowing");

            WordsTable[10].Add("kamikaze");
            WordsTable[10].Add("kangaroo");
            WordsTable[10].Add("keckling");
            WordsTable[10].Add("keepsake");
            WordsTable[10].Add("kentucky");
            WordsTable[10].Add("keyboard");
            WordsTable[10].Add("kickback");
            WordsTable[10].Add("knocking");
            WordsTable[10].Add("knockoff");

            WordsTable[10].Add("knackered");
            WordsTable[10].Add("knockdown");
            WordsTable[10].Add("kingfisher");
            WordsTable[10].Add("knuckleball");

            WordsTable[10].Add("kindergarten");   
            WordsTable[10].Add("kaleidoscopic");       

            WordsTable[10].Add("kindheartedly");      

            // Slot 11 ('l'): eleven 3-letter words at 1 to 11; 'lace' at 12 starts the 4-letter
            // run.
            WordsTable[11].Add("l");
            WordsTable[11].Add("lab");
            WordsTable[11].Add("lap");
            WordsTable[11].Add("law");
            WordsTable[11].Add("lay");
            WordsTable[11].Add("leg");
            WordsTable[11].Add("leo");
            WordsTable[11].Add("let");
            WordsTable[11].Add("lie");
            WordsTable[11].Add("lip");
            WordsTable[11].Add("lob");
            WordsTable[11].Add("low");

            WordsTable[11].Add("lace");
            WordsTable[11].Add("lack");
            WordsTable[11].Add("laid");
            WordsTable[11].Add("lame");
            WordsTable[11].Add("lamp");
            WordsTable[11].Add("land");
            WordsTable[11].Add("lash");
            WordsTable[11].Add("last");
            WordsTable[11].Add("late");
            WordsTable[11].Add("lath");
            WordsTable[11].Add("lead");
            WordsTable[11].Add("leak");
            WordsTable[11].Add("lean");
            WordsTable[11].Add("leap");
            WordsTable[11].Add("leek");
            WordsTable[11].Add("left");
            WordsTable[11].Add("lend");
            WordsTable[11].Add("less");
            WordsTable[11].Add("lies");
            WordsTable[11].Add("life");
            WordsTable[11].Add("lift");
            WordsTable[11].Add("like");
            WordsTable[11].Add("lily");
            WordsTable[11].Add("lime");
            WordsTable[11].Add("limp");
            WordsTable[11].Add("line");
            WordsTable[11].Add("link");
            WordsTable[11].Add("lion");
            WordsTable[11].Add("loam");
            WordsTable[11].Add("loud");
            WordsTable[11].Add("love");
            WordsTable[11].Add("lynx");

            WordsTable[11].Add("label");
            WordsTable[11].Add("laces");
            WordsTable[11].Add("lager");
            WordsTable[11].Add("laity");
            WordsTable[11].Add("lanky");
            WordsTable[11].Add("large");
            WordsTable[11].Add("laser");
            WordsTable[11].Add("later");
            WordsTable[11].Add("laugh");
            WordsTable[11].Add("leafy");
            WordsTable[11].Add("lease");
            WordsTable[11].Add("least");
            WordsTable[11].Add("lemon");
            WordsTable[11].Add("levee");
            WordsTable[11].Add("level");
            WordsTable[11].Add("libra");
            WordsTable[11].Add("licit");
            WordsTable[11].Add("light");
            WordsTable[11].Add("linen");
            WordsTable[11].Add("liver");
            WordsTable[11].Add("logan");
            WordsTable[11].Add("lover");
            WordsTable[11].Add("lunch");
            WordsTable[11].Add("lunge");
            WordsTable[11].Add("lungs");
            WordsTable[11].Add("lying");

            WordsTable[11].Add("lacuna");
            WordsTable[11].Add("lagoon");
            WordsTable[11].Add("lament");
            WordsTable[11].Add("lariat");
            WordsTable[11].Add("lassie");
            WordsTable[11].Add("latest");
            WordsTable[11].Add("launch");
            WordsTable[11].Add("lauren");
            WordsTable[11].Add("lawful");
            WordsTable[11].Add("lawyer");
            WordsTable[11].Add("layout");
            WordsTable[11].Add("leaven");
            WordsTable[11].Add("letter");
            WordsTable[11].Add("liable");
            WordsTable[11].Add("lights");
            WordsTable[11].Add("limpid");
            WordsTable[11].Add("lively");
            WordsTable[11].Add("lizard");
            WordsTable[11].Add("locust");
            WordsTable[11].Add("london");
            WordsTable[11].Add("lotion");
            WordsTable[11].Add("lovage");
            WordsTable[11].Add("lumber");
            WordsTable[11].Add("luster");
            WordsTable[11].Add("lyrics");

            WordsTable[11].Add("ladybug");
            WordsTable[11].Add("lambada");
            WordsTable[11].Add("lampoon");
            WordsTable[11].Add("languor");
            WordsTable[11].Add("lanolin");
            WordsTable[11].Add("latchet");
            WordsTable[11].Add("laundry");
            WordsTable[11].Add("lettuce");
            WordsTable[11].Add("lifters");
            WordsTable[11].Add("liquefy");
            WordsTable[11].Add("loafers");
            WordsTable[11].Add("looping");

            WordsTable[11].Add("landlady");
            WordsTable[11].Add("latitude");
            WordsTable[11].Add("leaching");
            WordsTable[11].Add("leavener");
            WordsTable[11].Add("lecturer");
            WordsTable[11].Add("lemonade");
            WordsTable[11].Add("lepidote");
            WordsTable[11].Add("leverage");
            WordsTable[11].Add("libelous");
            WordsTable[11].Add("lifelong");
            WordsTable[11].Add("lighting");
            WordsTable[11].Add("linesmen");
            WordsTable[11].Add("lobbyist");
            WordsTable[11].Add("locators");
            WordsTable[11].Add("lovesick");
            WordsTable[11].Add("luscious");

            WordsTable[11].Add("laborious");
            WordsTable[11].Add("lawnmower");
            WordsTable[11].Add("lightleak");
            WordsTable[11].Add("lithesome");
            WordsTable[11].Add("lovebirds");
            WordsTable[11].Add("luxurious");
            WordsTable[11].Add("lyrically");

            WordsTable[11].Add("laceration");
            WordsTable[11].Add("lackluster");
            WordsTable[11].Add("landlocked");
            WordsTable[11].Add("legitimate");
            WordsTable[11].Add("lisianthus");
            WordsTable[11].Add("loquacious");
            WordsTable[11].Add("louisville");
            WordsTable[11].Add("luxuriance");

            WordsTable[11].Add("loganberries");

            WordsTable[11].Add("lackadaisical");

            // Slot 12 ('m'): four 3-letter words at 1 to 4 and nineteen 4-letter words at 5 to 23.
            // 5-letter words follow at 24 to 45, 6-letter at 46 to 79, and 7-letter at 80 to 105.
            WordsTable[12].Add("m");
            WordsTable[12].Add("mad");
            WordsTable[12].Add("man");
            WordsTable[12].Add("max");
            WordsTable[12].Add("mia");

            WordsTable[12].Add("mace");
            WordsTable[12].Add("madi");
            WordsTable[12].Add("main");
            WordsTable[12].Add("make");
            WordsTable[12].Add("mean");
            WordsTable[12].Add("meat");
            WordsTable[12].Add("meet");
            WordsTable[12].Add("menu");
            WordsTable[12].Add("mien");
            WordsTable[12].Add("milk");
            WordsTable[12].Add("mind");
            WordsTable[12].Add("mint");
            WordsTable[12].Add("mist");
            WordsTable[12].Add("mite");
            WordsTable[12].Add("mode");
            WordsTable[12].Add("moth");
            WordsTable[12].Add("muck");
            WordsTable[12].Add("mule");
            WordsTable[12].Add("myth");

            WordsTable[12].Add("major");
            WordsTable[12].Add("mambo");
            WordsTable[12].Add("mango");
            WordsTable[12].Add("mangy");
            WordsTable[12].Add("maple");
            WordsTable[12].Add("match");
            WordsTable[12].Add("melee");
            WordsTable[12].Add("mensa");
            WordsTable[12].Add("metro");
            WordsTable[12].Add("miami");
            WordsTable[12].Add("might");
            WordsTable[12].Add("milky");
            WordsTable[12].Add("mixer");
            WordsTable[12].Add("modem");
            WordsTable[12].Add("money");
            WordsTable[12].Add("month");
            WordsTable[12].Add("mound");
            WordsTable[12].Add("mouse");
            WordsTable[12].Add("mouth");
            WordsTable[12].Add("muses");
            WordsTable[12].Add("music");
            WordsTable[12].Add("musky");

            WordsTable[12].Add("madcap");
            WordsTable[12].Add("madrid");
            WordsTable[12].Add("maiden");
            WordsTable[12].Add("making");
            WordsTable[12].Add("maniac");
            WordsTable[12].Add("mantis");
            WordsTable[12].Add("manual");
            WordsTable[12].Add("manure");
            WordsTable[12].Add("margin");
            WordsTable[12].Add("market");
            WordsTable[12].Add("markup");
            WordsTable[12].Add("marlin");
            WordsTable[12].Add("mashed");
            WordsTable[12].Add("mature");
            WordsTable[12].Add("memory");
            WordsTable[12].Add("mexico");
            WordsTable[12].Add("middle");
            WordsTable[12].Add("milton");
            WordsTable[12].Add("minnow");
            WordsTable[12].Add("mirror");
            WordsTable[12].Add("mizzen");
            WordsTable[12].Add("module");
            WordsTable[12].Add("mohawk");
            WordsTable[12].Add("monkey");
            WordsTable[12].Add("mopeds");
            WordsTable[12].Add("moppet");
            WordsTable[12].Add("mousse");
            WordsTable[12].Add("mozart");
            WordsTable[12].Add("mumble");
            WordsTable[12].Add("munich");
            WordsTable[12].Add("muslin");
            WordsTable[12].Add("mutual");
            WordsTable[12].Add("muzzle");
            WordsTable[12].Add("mystic");

            WordsTable[12].Add("macabre");
            WordsTable[12].Add("machete");
            WordsTable[12].Add("madison");
            WordsTable[12].Add("magical");
            WordsTable[12].Add("magnify");
            WordsTable[12].Add("mammoth");
            WordsTable[12].Add("martini");
            WordsTable[12].Add("matches");
            WordsTable[12].Add("matthew");
            WordsTable[12].Add("measure");
            WordsTable[12].Add("memphis");
            WordsTable[12].Add("merlons");
            WordsTable[12].Add("mermaid");
            WordsTable[12].Add("michael");
            WordsTable[12].Add("migrate");
            WordsTable[12].Add("mimetic");
            WordsTable[12].Add("minaret");
            WordsTable[12].Add("miracle");
            WordsTable[12].Add("mishima");
            WordsTable[12].Add("monitor");
            WordsTable[12].Add("montage");
            WordsTable[12].Add("montana");
            WordsTable[12].Add("moocher");
            WordsTable[12].Add("mooring");
            WordsTable[12].Add("morning");
            WordsTable[12].Add("muffler");

            WordsTable[12].Add("machismo");
            WordsTable[12].Add("mackerel");
            WordsTable[12].Add("madeline");
            WordsTable[12].Add("magazine");
            WordsTable[12].Add("magnetic");
            WordsTable[12].Add("majestic");
            WordsTable[12].Add("majority");
            WordsTable[12].Add("makeover");
            WordsTable[12].Add("maneuver");
            WordsTable[12].Add("mannered");
            WordsTable[12].Add("maryland");
            WordsTable[12].Add("marzipan");
            WordsTable[12].Add("meatball");
            WordsTable[12].Add("megabyte");
            WordsTable[12].Add("memories");
            WordsTable[12].Add("meringue");
            WordsTable[12].Add("midnight");
            WordsTable[12].Add("minotaur");
            WordsTable[12].Add("moccasin");
            WordsTable[12].Add("monogram");
            WordsTable[12].Add("monopoly");
            WordsTable[12].Add("moonball");
            WordsTable[12].Add("morality");
            WordsTable[12].Add("mosquito");
            WordsTable[12].Add("mountain");
            WordsTable[12].Add("mulligan");
            WordsTable[12].Add("musician");
            WordsTable[12].Add("mutation");
            WordsTable[12].Add("mutineer");
            WordsTable[12].Add("mystique");

            WordsTable[12].Add("maddening");
            WordsTable[12].Add("makeshift");
            WordsTable[12].Add("malformed");
            WordsTable[12].Add("malicious");
            WordsTable[12].Add("malleable");
            WordsTable[12].Add("mangroves");
            WordsTable[12].Add("manhattan");
            WordsTable[12].Add("margarita");
            WordsTable[12].Add("masculism");
            WordsTable[12].Add("matchball");
            WordsTable[12].Add("meatballs");
            WordsTable[12].Add("mezzanine");
            WordsTable[12].Add("microwave");
            WordsTable[12].Add("milwaukee");
            WordsTable[12].Add("minnesota");
            WordsTable[12].Add("modernism");

            WordsTable[12].Add("mainstream");
            WordsTable[12].Add("malcontent");
            WordsTable[12].Add("malevolent");
            WordsTable[12].Add("manipulate");
            WordsTable[12].Add("melancholy");
            WordsTable[12].Add("miniskirts");
            WordsTable[12].Add("monandrous");
            WordsTable[12].Add("moonstruck");
            WordsTable[12].Add("motorcycle");

            WordsTable[12].Add("magisterial");
            WordsTable[12].Add("magnanimity");
            WordsTable[12].Add("magnanimous");
            WordsTable[12].Add("magnificent");
            WordsTable[12].Add("marlinspike");
            WordsTable[12].Add("midfielders");
            WordsTable[12].Add("morningstar");

            WordsTable[12].Add("marshmallows");
            WordsTable[12].Add("microclimate");
            WordsTable[12].Add("monofilament");

            WordsTable[12].Add("massachusetts");
            WordsTable[12].Add("macronutrients");            

            // Slot 13 ('n'): five 3-letter words at 1 to 5, fifteen 4-letter at 6 to 20, and nine
            // 5-letter at 21 to 29. 'narrow' at 30 then opens the 6-letter run within the same
            // group of Add calls.
            WordsTable[13].Add("n");
            WordsTable[13].Add("nab");
            WordsTable[13].Add("nag");
            WordsTable[13].Add("nap");
            WordsTable[13].Add("now");
            WordsTable[13].Add("nyc");

            WordsTable[13].Add("name");
            WordsTable[13].Add("navy");
            WordsTable[13].Add("near");
            WordsTable[13].Add("neat");
            WordsTable[13].Add("need");
            WordsTable[13].Add("neon");
            WordsTable[13].Add("nets");
            WordsTable[13].Add("next");
            WordsTable[13].Add("nick");
            WordsTable[13].Add("nike");
            WordsTable[13].Add("noah");
            WordsTable[13].Add("node");
            WordsTable[13].Add("noon");
            WordsTable[13].Add("nose");
            WordsTable[13].Add("note");

            WordsTable[13].Add("nadir");
            WordsTable[13].Add("nasty");
            WordsTable[13].Add("noble");
            WordsTable[13].Add("noise");
            WordsTable[13].Add("noisy");
            WordsTable[13].Add("north");
            WordsTable[13].Add("nurse");
            WordsTable[13].Add("nutty");
            WordsTable[13].Add("nymph");
            WordsTable[13].Add("narrow");
            WordsTable[13].Add("nathan");
            WordsTable[13].Add("nation");
            WordsTable[13].Add("native");
            WordsTable[13].Add("natter");
            WordsTable[13].Add("nearby");
            WordsTable[13].Add("nectar");
            WordsTable[13].Add("negate");
            WordsTable[13].Add("nerved");
            WordsTable[13].Add("nevada");
            WordsTable[13].Add("number");
            WordsTable[13].Add("nurdle");

            WordsTable[13].Add("naivete");
            WordsTable[13].Add("napkins");
            WordsTable[13].Add("nascent");
            WordsTable[13].Add("naughty");
            WordsTable[13].Add("neglect");
            WordsTable[13].Add("netting");
            WordsTable[13].Add("nominal");
            WordsTable[13].Add("noodles");
            WordsTable[13].Add("novelty");
            WordsTable[13].Add("narrator");
            WordsTable[13].Add("national");
            WordsTable[13].Add("nauseate");
            WordsTable[13].Add("nebraska");
            WordsTable[13].Add("negative");
            WordsTable[13].Add("neurosis");
            WordsTable[13].Add("newshawk");
            WordsTable[13].Add("nicholas");
            WordsTable[13].Add("nugatory");
            WordsTable[13].Add("nuptials");
            WordsTable[13].Add("narrative");
            WordsTable[13].Add("nashville");
            WordsTable[13].Add("nationals");
            WordsTable[13].Add("navigator");
            WordsTable[13].Add("necessary");
            WordsTable[13].Add("nefarious");
            WordsTable[13].Add("negligent");
            WordsTable[13].Add("nocturnal");

            WordsTable[13].Add("nanosecond");
            WordsTable[13].Add("narcissism");
            WordsTable[13].Add("narrowness");
            WordsTable[13].Add("negotiable");
            WordsTable[13].Add("netiquette");
            WordsTable[13].Add("nitpicking");
            WordsTable[13].Add("nonaligned");
            WordsTable[13].Add("nonchalant");
            WordsTable[13].Add("nationalism");
            WordsTable[13].Add("nearsighted");

            WordsTable[13].Add("narcissistic");          

            // Slot 14 ('o'): three 3-letter words at 1 to 3, nine 4-letter at 4 to 12, and eleven
            // 5-letter at 13 to 23.
            WordsTable[14].Add("o");
            WordsTable[14].Add("odd");
            WordsTable[14].Add("off");
            WordsTable[14].Add("old");

            WordsTable[14].Add("oath");
            WordsTable[14].Add("obey");
            WordsTable[14].Add("oily");
            WordsTable[14].Add("okay");
            WordsTable[14].Add("only");
            WordsTable[14].Add("open");
            WordsTable[14].Add("oven");
            WordsTable[14].Add("over");
            WordsTable[14].Add("ovid");

            WordsTable[14].Add("obese");
            WordsTable[14].Add("odium");
            WordsTable[14].Add("offer");
            WordsTable[14].Add("often");
            WordsTable[14].Add("older");
            WordsTable[14].Add("onion");
            WordsTable[14].Add("orion");
            WordsTable[14].Add("osaka");
            WordsTable[14].Add("other");
            WordsTable[14].Add("outer");
            WordsTable[14].Add("oxbow");

            WordsTable[14].Add("object");
            WordsTable[14].Add("oblige");
            WordsTable[14].Add("odious");
            WordsTable[14].Add("oeuvre");
            WordsTable[14].Add("oliver");
            WordsTable[14].Add("olivia");
            WordsTable[14].Add("online");
            WordsTable[14].Add("orange");
            WordsTable[14].Add("orator");
            WordsTable[14].Add("orders");
            WordsTable[14].Add("orwell");

            WordsTable[14].Add("obscene");
            WordsTable[14].Add("obscure");
            WordsTable[14].Add("observe");
            WordsTable[14].Add("offside");
            WordsTable[14].Add("offsuit");
            WordsTable[14].Add("omnibus");
            WordsTable[14].Add("opposed");
            WordsTable[14].Add("orotund");

            WordsTable[14].Add("obduracy");
            WordsTable[14].Add("obstruct");
            WordsTable[14].Add("obvolute");
            WordsTable[14].Add("occupied");
            WordsTable[14].Add("odysseus");
            WordsTable[14].Add("oklahoma");
            WordsTable[14].Add("ordinary");
            WordsTable[14].Add("osselets");
            WordsTable[14].Add("outgoing");
            WordsTable[14].Add("overcast");
            WordsTable[14].Add("overhead");
            WordsTable[14].Add("overrule");
            WordsTable[14].Add("overtime");
            WordsTable[14].Add("oxymoron");

            WordsTable[14].Add("obedience");
            WordsTable[14].Add("obeisance");
            WordsTable[14].Add("objection");
            WordsTable[14].Add("obliquely");
            WordsTable[14].Add("obnoxious");
            WordsTable[14].Add("obstinate");
            WordsTable[14].Add("occlusion");
            WordsTable[14].Add("officials");
            WordsTable[14].Add("outermost");
            WordsTable[14].Add("overcrank");
            WordsTable[14].Add("overdrive");
            WordsTable[14].Add("overslide");

            WordsTable[14].Add("obliterate");
            WordsTable[14].Add("obsequious");
            WordsTable[14].Add("observable");
            WordsTable[14].Add("occasional");
            WordsTable[14].Add("ostensible");
            WordsTable[14].Add("outfielder");
            WordsTable[14].Add("outlandish");

            WordsTable[14].Add("obliqueness");
            WordsTable[14].Add("obstruction");
            WordsTable[14].Add("opinionated");
            WordsTable[14].Add("overheating");
            WordsTable[14].Add("overrotated");

            WordsTable[14].Add("obscurantist");
            WordsTable[14].Add("obstreperous");
            WordsTable[14].Add("overexposure");

            WordsTable[14].Add("opportunistic");                 

            // Slot 15 ('p'): five 3-letter words at 1 to 5 and twenty-one 4-letter words at 6 to
            // 26. Its 5-, 6- and 7-letter runs cover 27 to 147, so a 5-to-7 request on 'p' has 121
            // candidates.
            WordsTable[15].Add("p");
            WordsTable[15].Add("pan");
            WordsTable[15].Add("pay");
            WordsTable[15].Add("pea");
            WordsTable[15].Add("pep");
            WordsTable[15].Add("pie");

            WordsTable[15].Add("pace");
            WordsTable[15].Add("pack");
            WordsTable[15].Add("pain");
            WordsTable[15].Add("pair");
            WordsTable[15].Add("pale");
            WordsTable[15].Add("pant");
            WordsTable[15].Add("part");
            WordsTable[15].Add("pass");
            WordsTable[15].Add("past");
            WordsTable[15].Add("peek");
            WordsTable[15].Add("peel");
            WordsTable[15].Add("peep");
            WordsTable[15].Add("pick");
            WordsTable[15].Add("pink");
            WordsTable[15].Add("play");
            WordsTable[15].Add("plum");
            WordsTable[15].Add("poem");
            WordsTable[15].Add("pomp");
            WordsTable[15].Add("post");
            WordsTable[15].Add("pull");
            WordsTable[15].Add("pump");

            WordsTable[15].Add("pairs");
            WordsTable[15].Add("panda");
            WordsTable[15].Add("panic");
            WordsTable[15].Add("pants");
            WordsTable[15].Add("paris");
            WordsTable[15].Add("party");
            WordsTable[15].Add("peace");
            WordsTable[15].Add("peach");
            WordsTable[15].Add("pecan");
            WordsTable[15].Add("perch");
            WordsTable[15].Add("piano");
            WordsTable[15].Add("pilaf");
            WordsTable[15].Add("pitch");
            WordsTable[15].Add("pizza");
            WordsTable[15].Add("plane");
            WordsTable[15].Add("plate");
            WordsTable[15].Add("plath");
            WordsTable[15].Add("platy");
            WordsTable[15].Add("plonk");
            WordsTable[15].Add("poach");
            WordsTable[15].Add("polka");
            WordsTable[15].Add("power");
            WordsTable[15].Add("press");
            WordsTable[15].Add("prime");
            WordsTable[15].Add("proud");
            WordsTable[15].Add("pumps");
            WordsTable[15].Add("punch");
            WordsTable[15].Add("purse");
            WordsTable[15].Add("pylon");

            WordsTable[15].Add("packed");
            WordsTable[15].Add("packet");
            WordsTable[15].Add("paddle");
            WordsTable[15].Add("paella");
            WordsTable[15].Add("paltry");
            WordsTable[15].Add("pamper");
            WordsTable[15].Add("papaya");
            WordsTable[15].Add("parent");
            WordsTable[15].Add("peanut");
            WordsTable[15].Add("pelmet");
            WordsTable[15].Add("pelvis");
            WordsTable[15].Add("people");
            WordsTable[15].Add("pepper");
            WordsTable[15].Add("permed");
            WordsTable[15].Add("permit");
            WordsTable[15].Add("petite");
            WordsTable[15].Add("picnic");
            WordsTable[15].Add("pisces");
            WordsTable[15].Add("pistil");
            WordsTable[15].Add("pistol");
            WordsTable[15].Add("piston");
            WordsTable[15].Add("plants");
            WordsTable[15].Add("plates");
            WordsTable[15].Add("plenty");
            WordsTable[15].Add("plight");
            WordsTable[15].Add("poetry");
            WordsTable[15].Add("police");
            WordsTable[15].Add("pomade");
            WordsTable[15].Add("potato");
            WordsTable[15].Add("prague");
            WordsTable[15].Add("prance");
            WordsTable[15].Add("prince");
            WordsTable[15].Add("punter");
            WordsTable[15].Add("putter");

            // 'pacific' at 90 opens the 7-letter run of 'p', 58 words ending at 147.
            WordsTable[15].Add("pacific");
            WordsTable[15].Add("pageant");
            WordsTable[15].Add("pairoff");
            WordsTable[15].Add("palaver");
            WordsTable[15].Add("panache");
            WordsTable[15].Add("pancake");
            WordsTable[15].Add("panicky");
            WordsTable[15].Add("panther");
            WordsTable[15].Add("parades");
            WordsTable[15].Add("paragon");
            WordsTable[15].Add("parapet");
            WordsTable[15].Add("parched");
            WordsTable[15].Add("parents");
            WordsTable[15].Add("parking");
            WordsTable[15].Add("parlous");
            WordsTable[15].Add("parsley");
            WordsTable[15].Add("parsnip");
            WordsTable[15].Add("partial");
            WordsTable[15].Add("passion");
            WordsTable[15].Add("passive");
            WordsTable[15].Add("payback");
            WordsTable[15].Add("peanuts");
            WordsTable[15].Add("pebbles");
            WordsTable[15].Add("pegasus");
            WordsTable[15].Add("perfect");
            WordsTable[15].Add("perlite");
            WordsTable[15].Add("perseus");
            WordsTable[15].Add("petiole");
            WordsTable[15].Add("phoenix");
            WordsTable[15].Add("pigskin");
            WordsTable[15].Add("pilates");
            WordsTable[15].Add("pirhana");
            WordsTable[15].Add("players");
            WordsTable[15].Add("playing");
            WordsTable[15].Add("plumber");
            WordsTable[15].Add("pockets");
            WordsTable[15].Add("pontoon");
            WordsTable[15].Add("popcorn");
            WordsTable[15].Add("possess");
            WordsTable[15].Add("posters");
            WordsTable[15].Add("postman");
            WordsTable[15].Add("poultry");
            WordsTable[15].Add("pouring");
            WordsTable[15].Add("predict");
            WordsTable[15].Add("preload");
            WordsTable[15].Add("preroll");
            WordsTable[15].Add("present");
            WordsTable[15].Add("printer");
            WordsTable[15].Add("private");
            WordsTable[15].Add("problem");
            WordsTable[15].Add("prophet");
            WordsTable[15].Add("prosper");
            WordsTable[15].Add("protect");
            WordsTable[15].Add("pudding");
            WordsTable[15].Add("puerile");
            WordsTable[15].Add("pumpkin");
            WordsTable[15].Add("putaway");
            WordsTable[15].Add("puzzles");

            WordsTable[15].Add("pacifism");
            WordsTable[15].Add("pakistan");
            WordsTable[15].Add("palatial");
            WordsTable[15].Add("paludose");
            WordsTable[15].Add("panbroil");
            WordsTable[15].Add("pancakes");
            WordsTable[15].Add("pancreas");
            WordsTable[15].Add("pandemic");
            WordsTable[15].Add("pansotti");
            WordsTable[15].Add("parallel");
            WordsTable[15].Add("paranoid");
            WordsTable[15].Add("partners");
            WordsTable[15].Add("pathetic");
            WordsTable[15].Add("pathogen");
            WordsTable[15].Add("pedantry");
            WordsTable[15].Add("platform");
            WordsTable[15].Add("poaching");
            WordsTable[15].Add("portland");
            WordsTable[15].Add("portrait");
            WordsTable[15].Add("poseidon");
            WordsTable[15].Add("possible");
            WordsTable[15].Add("potatoes");
            WordsTable[15].Add("pralines");
            WordsTable[15].Add("pretzels");
            WordsTable[15].Add("previews");
            WordsTable[15].Add("princess");
            WordsTable[15].Add("protocol");

            WordsTable[15].Add("palatable");
            WordsTable[15].Add("pantomime");
            WordsTable[15].Add("paramount");
            WordsTable[15].Add("parchment");
            WordsTable[15].Add("pedagogue");
            WordsTable[15].Add("penetrate");
            WordsTable[15].Add("perroquet");
            WordsTable[15].Add("persimmon");
            WordsTable[15].Add("piercings");
            WordsTable[15].Add("pilottone");
            WordsTable[15].Add("pineapple");
            WordsTable[15].Add("playmaker");
            WordsTable[15].Add("plenteous");
            WordsTable[15].Add("plutocrat");
            WordsTable[15].Add("powerball");
            WordsTable[15].Add("president");
            WordsTable[15].Add("preventer");
            WordsTable[15].Add("processor");
            WordsTable[15].Add("professor");
            WordsTable[15].Add("promenade");
            WordsTable[15].Add("pyramidal");

            WordsTable[15].Add("pardonable");
            WordsTable[15].Add("passionate");
            WordsTable[15].Add("peritoneum");
            WordsTable[15].Add("perquisite");
            WordsTable[15].Add("pharmacist");
            WordsTable[15].Add("pilothouse");
            WordsTable[15].Add("plutocracy");
            WordsTable[15].Add("polytheism");
            WordsTable[15].Add("pyramiding");

            WordsTable[15].Add("painstaking");
            WordsTable[15].Add("paradoxical");
            WordsTable[15].Add("percipience");
            WordsTable[15].Add("pitchpoling");
            WordsTable[15].Add("politicking");
            WordsTable[15].Add("pollination");
            WordsTable[15].Add("porterhouse");

            WordsTable[15].Add("pennsylvania");
            WordsTable[15].Add("philadelphia");
            WordsTable[15].Add("presentation");
            WordsTable[15].Add("professional");

            WordsTable[15].Add("paraphernalia");
            WordsTable[15].Add("proliferation");

            WordsTable[15].Add("photosynthesis");         

            // Slot 16 ('q') has no 3-letter words: the bare letter is at 0 and 'quad' at 1 opens
            // the 4-letter run. For GetWord(3, 3) on 'q', the start is 1, because the first length
            // of at least 3 is 4. The end is also 1, because the last length of at most 3 is 1,
            // whose run ends at index 1. The span is empty, so the any-length retry draws from all
            // 40 'q' words.
            WordsTable[16].Add("q");
            WordsTable[16].Add("quad");
            WordsTable[16].Add("quip");
            WordsTable[16].Add("quit");

            WordsTable[16].Add("quads");
            WordsTable[16].Add("quail");
            WordsTable[16].Add("queen");
            WordsTable[16].Add("query");
            WordsTable[16].Add("quest");
            WordsTable[16].Add("quick");
            WordsTable[16].Add("quiet");
            WordsTable[16].Add("quill");             

            WordsTable[16].Add("quarry");
            WordsTable[16].Add("queasy");
            WordsTable[16].Add("quench");
            WordsTable[16].Add("quorum");

            WordsTable[16].Add("qualies");
            WordsTable[16].Add("qualify");
            WordsTable[16].Add("quality");
            WordsTable[16].Add("quarrel");
            WordsTable[16].Add("quarter");
            WordsTable[16].Add("quibble");
            WordsTable[16].Add("quickly");
            WordsTable[16].Add("quinque");

            WordsTable[16].Add("quackery");
            WordsTable[16].Add("quagmire");
            WordsTable[16].Add("quatrain");
            WordsTable[16].Add("quayside");
            WordsTable[16].Add("question");
            WordsTable[16].Add("quinella");
            WordsTable[16].Add("quickstep");
            WordsTable[16].Add("quivering");

            WordsTable[16].Add("quatrefoil");
            WordsTable[16].Add("quiescence");
            WordsTable[16].Add("quarterback");
            WordsTable[16].Add("querulously");
            WordsTable[16].Add("questioning");
            WordsTable[16].Add("quantitative");
            WordsTable[16].Add("questionable");

            WordsTable[16].Add("qualification");

            // Slot 17 ('r'): six 3-letter words at 1 to 6, then twenty-three 4-letter words at 7
            // to 29.
            WordsTable[17].Add("r");
            WordsTable[17].Add("red");
            WordsTable[17].Add("rex");
            WordsTable[17].Add("rib");
            WordsTable[17].Add("roc");
            WordsTable[17].Add("rum");
            WordsTable[17].Add("run");

            WordsTable[17].Add("race");
            WordsTable[17].Add("rack");
            WordsTable[17].Add("racy");
            WordsTable[17].Add("rage");
            WordsTable[17].Add("rain");
            WordsTable[17].Add("rant");
            WordsTable[17].Add("read");
            WordsTable[17].Add("real");
            WordsTable[17].Add("rear");
            WordsTable[17].Add("reef");
            WordsTable[17].Add("rest");
            WordsTable[17].Add("ribs");
            WordsTable[17].Add("rice");
            WordsTable[17].Add("rich");
            WordsTable[17].Add("ring");
            WordsTable[17].Add("rock");
            WordsTable[17].Add("rome");
            WordsTable[17].Add("rope");
            WordsTable[17].Add("rose");
            WordsTable[17].Add("rows");
            WordsTable[17].Add("rude");
            WordsTable[17].Add("rush");
            WordsTable[17].Add("ryan");

            WordsTable[17].Add("rabid");
            WordsTable[17].Add("radio");
            WordsTable[17].Add("rainy");
            WordsTable[17].Add("raise");
            WordsTable[17].Add("rally");
            WordsTable[17].Add("rangy");
            WordsTable[17].Add("ratio");
            WordsTable[17].Add("ready");
            WordsTable[17].Add("relax");
            WordsTable[17].Add("rider");
            WordsTable[17].Add("rifle");
            WordsTable[17].Add("rigid");
            WordsTable[17].Add("riley");
            WordsTable[17].Add("rocky");
            WordsTable[17].Add("roots");
            WordsTable[17].Add("ropes");
            WordsTable[17].Add("rough");
            WordsTable[17].Add("rumba");

            WordsTable[17].Add("racial");
            WordsTable[17].Add("radish");
            WordsTable[17].Add("raffle");
            WordsTable[17].Add("ragbag");
            WordsTable[17].Add("ragged");
            WordsTable[17].Add("ragtag");
            WordsTable[17].Add("raisin");
            WordsTable[17].Add("rakish");
            WordsTable[17].Add("rancid");
            WordsTable[17].Add("random");
            WordsTable[17].Add("rapier");
            WordsTable[17].Add("reboot");
            WordsTable[17].Add("refuse");
            WordsTable[17].Add("remain");
            WordsTable[17].Add("render");
            WordsTable[17].Add("rhythm");
            WordsTable[17].Add("ribbon");
            WordsTable[17].Add("riding");
            WordsTable[17].Add("rocker");
            WordsTable[17].Add("rocket");
            WordsTable[17].Add("rookie");
            WordsTable[17].Add("router");
            WordsTable[17].Add("rubber");
            WordsTable[17].Add("rumpus");
            WordsTable[17].Add("russia");

            WordsTable[17].Add("racecar");
            WordsTable[17].Add("rackets");
            WordsTable[17].Add("racquet");
            WordsTable[17].Add("radiant");
            WordsTable[17].Add("radical");
            WordsTable[17].Add("raffish");
            WordsTable[17].Add("raggedy");
            WordsTable[17].Add("raiment");
            WordsTable[17].Add("rampant");
            WordsTable[17].Add("rattles");
            WordsTable[17].Add("rebound");
            WordsTable[17].Add("receipt");
            WordsTable[17].Add("reefing");
            WordsTable[17].Add("referee");
            WordsTable[17].Add("refined");
            WordsTable[17].Add("rejoice");
            WordsTable[17].Add("resorts");
            WordsTable[17].Add("rhizome");
            WordsTable[17].Add("rhubarb");
            WordsTable[17].Add("rodrigo");
            WordsTable[17].Add("romance");
            WordsTable[17].Add("rooster");
            WordsTable[17].Add("rossini");
            WordsTable[17].Add("roussel");

            WordsTable[17].Add("radiator");
            WordsTable[17].Add("radiguet");
            WordsTable[17].Add("raincoat");
            WordsTable[17].Add("ramequin");
            WordsTable[17].Add("receiver");
            WordsTable[17].Add("recharge");
            WordsTable[17].Add("reckless");
            WordsTable[17].Add("recovery");
            WordsTable[17].Add("remember");
            WordsTable[17].Add("renovate");
            WordsTable[17].Add("reporter");
            WordsTable[17].Add("restless");
            WordsTable[17].Add("retrorse");
            WordsTable[17].Add("reversal");
            WordsTable[17].Add("ridgling");
            WordsTable[17].Add("romantic");
            WordsTable[17].Add("ruthless");

            WordsTable[17].Add("rainboots");
            WordsTable[17].Add("rainproof");
            WordsTable[17].Add("rancorous");
            WordsTable[17].Add("raspberry");
            WordsTable[17].Add("realistic");
            WordsTable[17].Add("recipient");
            WordsTable[17].Add("refinance");
            WordsTable[17].Add("rejection");
            WordsTable[17].Add("rendering");
            WordsTable[17].Add("represent");
            WordsTable[17].Add("resonance");

            WordsTable[17].Add("ramshackle");
            WordsTable[17].Add("rearmament");
            WordsTable[17].Add("relaxation");
            WordsTable[17].Add("rhinoceros");
            WordsTable[17].Add("rachmaninov");
            WordsTable[17].Add("reconnoiter");
            WordsTable[17].Add("restaurants");
            WordsTable[17].Add("revisionist");
            WordsTable[17].Add("rollerskate");
            WordsTable[17].Add("rustroofing");

            WordsTable[17].Add("reconstitute");
            WordsTable[17].Add("reenactments");
            WordsTable[17].Add("refrigerator");
            WordsTable[17].Add("rollerblades");

            WordsTable[17].Add("rapprochement");
            WordsTable[17].Add("recrimination");  

            // Slot 18 ('s'): ten 3-letter words at 1 to 10 and twenty-seven 4-letter words at 11
            // to 37.
            WordsTable[18].Add("s");
            WordsTable[18].Add("sad");
            WordsTable[18].Add("say");
            WordsTable[18].Add("sea");
            WordsTable[18].Add("see");
            WordsTable[18].Add("shy");
            WordsTable[18].Add("sin");
            WordsTable[18].Add("ski");
            WordsTable[18].Add("sky");
            WordsTable[18].Add("spa");
            WordsTable[18].Add("spy");

            WordsTable[18].Add("safe");
            WordsTable[18].Add("sake");
            WordsTable[18].Add("sale");
            WordsTable[18].Add("sand");
            WordsTable[18].Add("sane");
            WordsTable[18].Add("save");
            WordsTable[18].Add("scud");
            WordsTable[18].Add("seth");
            WordsTable[18].Add("sham");
            WordsTable[18].Add("shaw");
            WordsTable[18].Add("shop");
            WordsTable[18].Add("sick");
            WordsTable[18].Add("silk");
            WordsTable[18].Add("sing");
            WordsTable[18].Add("skin");
            WordsTable[18].Add("slow");
            WordsTable[18].Add("snug");
            WordsTable[18].Add("soda");
            WordsTable[18].Add("soft");
            WordsTable[18].Add("soup");
            WordsTable[18].Add("sour");
            WordsTable[18].Add("spam");
            WordsTable[18].Add("star");
            WordsTable[18].Add("stew");
            WordsTable[18].Add("suit");
            WordsTable[18].Add("surf");
            WordsTable[18].Add("sway");

            // 'salad' at 38 opens the 5-letter run of 's', 53 words up to 90. 6-letter words then
            // take 91 to 135.
            WordsTable[18].Add("salad");
            WordsTable[18].Add("salsa");
            WordsTable[18].Add("salty");
            WordsTable[18].Add("samba");
            WordsTable[18].Add("sarah");
            WordsTable[18].Add("sassy");
            WordsTable[18].Add("sauce");
            WordsTable[18].Add("savor");
            WordsTable[18].Add("scarf");
            WordsTable[18].Add("scion");
            WordsTable[18].Add("score");
            WordsTable[18].Add("scorn");
            WordsTable[18].Add("seamy");
            WordsTable[18].Add("seats");
            WordsTable[18].Add("sense");
            WordsTable[18].Add("seoul");
            WordsTable[18].Add("shake");
            WordsTable[18].Add("shark");
            WordsTable[18].Add("sharp");
            WordsTable[18].Add("sheep");
            WordsTable[18].Add("shiny");
            WordsTable[18].Add("shirt");
            WordsTable[18].Add("shoes");
            WordsTable[18].Add("short");
            WordsTable[18].Add("shout");
            WordsTable[18].Add("siren");
            WordsTable[18].Add("sizes");
            WordsTable[18].Add("sleep");
            WordsTable[18].Add("sloth");
            WordsTable[18].Add("small");
            WordsTable[18].Add("smile");
            WordsTable[18].Add("smirk");
            WordsTable[18].Add("snack");
            WordsTable[18].Add("snake");
            WordsTable[18].Add("sours");
            WordsTable[18].Add("speak");
            WordsTable[18].Add("spear");
            WordsTable[18].Add("split");
            WordsTable[18].Add("spore");
            WordsTable[18].Add("spray");
            WordsTable[18].Add("stage");
            WordsTable[18].Add("state");
            WordsTable[18].Add("steak");
            WordsTable[18].Add("steal");
            WordsTable[18].Add("steep");
            WordsTable[18].Add("stick");
            WordsTable[18].Add("stock");
            WordsTable[18].Add("stove");
            WordsTable[18].Add("sugar");
            WordsTable[18].Add("sushi");
            WordsTable[18].Add("swear");
            WordsTable[18].Add("swing");
            WordsTable[18].Add("sword");

            WordsTable[18].Add("salmon");
            WordsTable[18].Add("sartre");
            WordsTable[18].Add("schmeg");
            WordsTable[18].Add("school");
            WordsTable[18].Add("screen");
            WordsTable[18].Add("search");
            WordsTable[18].Add("server");
            WordsTable[18].Add("sewing");
            WordsTable[18].Add("shares");
            WordsTable[18].Add("shaver");
            WordsTable[18].Add("shells");
            WordsTable[18].Add("shimmy");
            WordsTable[18].Add("shocks");
            WordsTable[18].Add("shorts");
            WordsTable[18].Add("shower");
            WordsTable[18].Add("shrink");
            WordsTable[18].Add("sierra");
            WordsTable[18].Add("simmer");
            WordsTable[18].Add("slacks");
            WordsTable[18].Add("slices");
            WordsTable[18].Add("smiles");
            WordsTable[18].Add("smooth");
            WordsTable[18].Add("sneeze");
            WordsTable[18].Add("sniper");
            WordsTable[18].Add("soaked");
            WordsTable[18].Add("soccer");
            WordsTable[18].Add("sophia");
            WordsTable[18].Add("sphinx");
            WordsTable[18].Add("spiral");
            WordsTable[18].Add("splash");
            WordsTable[18].Add("spleen");
            WordsTable[18].Add("sports");
            WordsTable[18].Add("sprite");
            WordsTable[18].Add("stamps");
            WordsTable[18].Add("stereo");
            WordsTable[18].Add("stools");
            WordsTable[18].Add("street");
            WordsTable[18].Add("strict");
            WordsTable[18].Add("stride");
            WordsTable[18].Add("stroke");
            WordsTable[18].Add("strong");
            WordsTable[18].Add("sweden");
            WordsTable[18].Add("sweety");
            WordsTable[18].Add("swings");
            WordsTable[18].Add("sydney");

            // 7-letter 's' words take 136 to 175, so a 5-to-7 request on 's' spans [38, 176), 138
            // words.
            WordsTable[18].Add("sacking");
            WordsTable[18].Add("salieri");
            WordsTable[18].Add("sandals");
            WordsTable[18].Add("sandbox");
            WordsTable[18].Add("sangria");
            WordsTable[18].Add("sausage");
            WordsTable[18].Add("scandal");
            WordsTable[18].Add("science");
            WordsTable[18].Add("seagull");
            WordsTable[18].Add("seattle");
            WordsTable[18].Add("serpens");
            WordsTable[18].Add("service");
            WordsTable[18].Add("shampoo");
            WordsTable[18].Add("sharpie");
            WordsTable[18].Add("shelley");
            WordsTable[18].Add("shyness");
            WordsTable[18].Add("sidecar");
            WordsTable[18].Add("singles");
            WordsTable[18].Add("sirloin");
            WordsTable[18].Add("skewers");
            WordsTable[18].Add("snapper");
            WordsTable[18].Add("society");
            WordsTable[18].Add("soldier");
            WordsTable[18].Add("special");
            WordsTable[18].Add("spinach");
            WordsTable[18].Add("spoiler");
            WordsTable[18].Add("sprouts");
            WordsTable[18].Add("statice");
            WordsTable[18].Add("stinger");
            WordsTable[18].Add("stomach");
            WordsTable[18].Add("storage");
            WordsTable[18].Add("strange");
            WordsTable[18].Add("styling");
            WordsTable[18].Add("subways");
            WordsTable[18].Add("success");
            WordsTable[18].Add("sunroof");
            WordsTable[18].Add("surfing");
            WordsTable[18].Add("surgeon");
            WordsTable[18].Add("sweeper");
            WordsTable[18].Add("synergy");

            // 'saboteur' at 176 opens the 8-letter run and is the exclusive end of every 's' range
            // with max 7.
            WordsTable[18].Add("saboteur");
            WordsTable[18].Add("sadistic");
            WordsTable[18].Add("sagacity");
            WordsTable[18].Add("sakamako");
            WordsTable[18].Add("samantha");
            WordsTable[18].Add("sandwich");
            WordsTable[18].Add("sanguine");
            WordsTable[18].Add("scissors");
            WordsTable[18].Add("scorpion");
            WordsTable[18].Add("scorpius");
            WordsTable[18].Add("sculptor");
            WordsTable[18].Add("seatbelt");
            WordsTable[18].Add("security");
            WordsTable[18].Add("sesamoid");
            WordsTable[18].Add("shepherd");
            WordsTable[18].Add("shouting");
            WordsTable[18].Add("sibelius");
            WordsTable[18].Add("sidespin");
            WordsTable[18].Add("sixthman");
            WordsTable[18].Add("slapshot");
            WordsTable[18].Add("sleeping");
            WordsTable[18].Add("slippery");
            WordsTable[18].Add("smoothie");
            WordsTable[18].Add("snacking");
            WordsTable[18].Add("snowball");
            WordsTable[18].Add("software");
            WordsTable[18].Add("southpaw");
            WordsTable[18].Add("spectrum");
            WordsTable[18].Add("sphagnum");
            WordsTable[18].Add("spreader");
            WordsTable[18].Add("starfish");
            WordsTable[18].Add("stomates");
            WordsTable[18].Add("straight");
            WordsTable[18].Add("stroking");
            WordsTable[18].Add("students");
            WordsTable[18].Add("stuffing");
            WordsTable[18].Add("sturgeon");
            WordsTable[18].Add("sunbathe");
            WordsTable[18].Add("sunchoke");
            WordsTable[18].Add("sunshine");
            WordsTable[18].Add("sweaters");
            WordsTable[18].Add("sweating");
            WordsTable[18].Add("swimming");
            WordsTable[18].Add("swingman");

            WordsTable[18].Add("sacrifice");
            WordsTable[18].Add("sacrilege");
            WordsTable[18].Add("satellite");
            WordsTable[18].Add("scrounger");
            WordsTable[18].Add("seabreeze");
            WordsTable[18].Add("secondary");
            WordsTable[18].Add("secretive");
            WordsTable[18].Add("sectarian");
            WordsTable[18].Add("sedentary");
            WordsTable[18].Add("seditious");
            WordsTable[18].Add("shareware");
            WordsTable[18].Add("shielding");
            WordsTable[18].Add("shortside");
            WordsTable[18].Add("sideburns");
            WordsTable[18].Add("singapore");
            WordsTable[18].Add("sourdough");
            WordsTable[18].Add("spaghetti");
            WordsTable[18].Add("sprinting");
            WordsTable[18].Add("streaming");
            WordsTable[18].Add("swordtail");

            WordsTable[18].Add("sanitarium");
            WordsTable[18].Add("satisfying");
            WordsTable[18].Add("scoreboard");
            WordsTable[18].Add("scrupulous");
            WordsTable[18].Add("scurrilous");
            WordsTable[18].Add("shinguards");
            WordsTable[18].Add("simulation");
            WordsTable[18].Add("skyscraper");
            WordsTable[18].Add("sluicegate");
            WordsTable[18].Add("stewardess");
            WordsTable[18].Add("strawberry");
            WordsTable[18].Add("structured");
            WordsTable[18].Add("sunglasses");
            WordsTable[18].Add("sweetheart");

            WordsTable[18].Add("sagittarius");
            WordsTable[18].Add("scaberulent");
            WordsTable[18].Add("screwdriver");
            WordsTable[18].Add("sentimental");
            WordsTable[18].Add("shakespeare");
            WordsTable[18].Add("shareholder");
            WordsTable[18].Add("shorthanded");
            WordsTable[18].Add("skyscrapers");
            WordsTable[18].Add("syncopation");

            WordsTable[18].Add("supermarkets");

            WordsTable[18].Add("scintillation");
            WordsTable[18].Add("structuralism");            

            // Slot 19 ('t'): five 3-letter words at 1 to 5 and twelve 4-letter words at 6 to 17.
            WordsTable[19].Add("t");
            WordsTable[19].Add("tan");
            WordsTable[19].Add("tea");
            WordsTable[19].Add("tie");
            WordsTable[19].Add("tip");
            WordsTable[19].Add("try");

            WordsTable[19].Add("taco");
            WordsTable[19].Add("tact");
            WordsTable[19].Add("tale");
            WordsTable[19].Add("talk");
            WordsTable[19].Add("tall");
            WordsTable[19].Add("tame");
            WordsTable[19].Add("tiny");
            WordsTable[19].Add("trap");
            WordsTable[19].Add("trim");
            WordsTable[19].Add("tuna");
            WordsTable[19].Add("turn");
            WordsTable[19].Add("twig");

            WordsTable[19].Add("table");
            WordsTable[19].Add("taboo");
            WordsTable[19].Add("tango");
            WordsTable[19].Add("tansy");
            WordsTable[19].Add("tardy");
            WordsTable[19].Add("taxis");
            WordsTable[19].Add("teeth");
            WordsTable[19].Add("tetra");
            WordsTable[19].Add("texas");
            WordsTable[19].Add("thigh");
            WordsTable[19].Add("think");
            WordsTable[19].Add("throw");
            WordsTable[19].Add("tiger");
            WordsTable[19].Add("timid");
            WordsTable[19].Add("tinny");
            WordsTable[19].Add("titan");
            WordsTable[19].Add("title");
            WordsTable[19].Add("tokyo");
            WordsTable[19].Add("tough");
            WordsTable[19].Add("trash");
            WordsTable[19].Add("trend");
            WordsTable[19].Add("trips");
            WordsTable[19].Add("troll");
            WordsTable[19].Add("trout");
            WordsTable[19].Add("trunk");
            WordsTable[19].Add("truss");
            WordsTable[19].Add("trust");
            WordsTable[19].Add("tulip");
            WordsTable[19].Add("turbo");
            WordsTable[19].Add("twain");
            WordsTable[19].Add("twist");
            WordsTable[19].Add("tyler");

            WordsTable[19].Add("taipei");
            WordsTable[19].Add("tattle");
            WordsTable[19].Add("taurus");
            WordsTable[19].Add("taxing");
            WordsTable[19].Add("techno");
            WordsTable[19].Add("telnet");
            WordsTable[19].Add("tennis");
            WordsTable[19].Add("tether");
            WordsTable[19].Add("thongs");
            WordsTable[19].Add("thorax");
            WordsTable[19].Add("thread");
            WordsTable[19].Add("ticket");
            WordsTable[19].Add("tights");
            WordsTable[19].Add("titchy");
            WordsTable[19].Add("toffee");
            WordsTable[19].Add("tomate");
            WordsTable[19].Add("tomato");
            WordsTable[19].Add("trance");
            WordsTable[19].Add("travel");
            WordsTable[19].Add("tribal");
            WordsTable[19].Add("trunks");
            WordsTable[19].Add("tucson");
            WordsTable[19].Add("turkey");
            WordsTable[19].Add("turnip");
            WordsTable[19].Add("turret");
            WordsTable[19].Add("tyrant");

            WordsTable[19].Add("tainted");
            WordsTable[19].Add("tazetta");
            WordsTable[19].Add("teasing");
            WordsTable[19].Add("termite");
            WordsTable[19].Add("theater");
            WordsTable[19].Add("thistle");
            WordsTable[19].Add("thoreau");
            WordsTable[19].Add("thunder");
            WordsTable[19].Add("tillage");
            WordsTable[19].Add("toaster");
            WordsTable[19].Add("tolkien");
            WordsTable[19].Add("topspin");
            WordsTable[19].Add("toronto");
            WordsTable[19].Add("traffic");
            WordsTable[19].Add("trailer");
            WordsTable[19].Add("trimmer");
            WordsTable[19].Add("trouble");
            WordsTable[19].Add("tuneful");

            WordsTable[19].Add("tackling");
            WordsTable[19].Add("tailback");
            WordsTable[19].Add("tailored");
            WordsTable[19].Add("tandoori");
            WordsTable[19].Add("tapenade");
            WordsTable[19].Add("tapering");
            WordsTable[19].Add("taxonomy");
            WordsTable[19].Add("telltale");
            WordsTable[19].Add("tennyson");
            WordsTable[19].Add("tentacle");
            WordsTable[19].Add("terminal");
            WordsTable[19].Add("terminus");
            WordsTable[19].Add("thinking");
            WordsTable[19].Add("timeworn");
            WordsTable[19].Add("timorous");
            WordsTable[19].Add("tramline");
            WordsTable[19].Add("truffles");
            WordsTable[19].Add("turnover");

            WordsTable[19].Add("tarnished");
            WordsTable[19].Add("telephone");
            WordsTable[19].Add("temporize");
            WordsTable[19].Add("tennessee");
            WordsTable[19].Add("terrorist");
            WordsTable[19].Add("terseness");
            WordsTable[19].Add("theoretic");
            WordsTable[19].Add("tomentose");
            WordsTable[19].Add("touchback");
            WordsTable[19].Add("touchdown");
            WordsTable[19].Add("transient");
            WordsTable[19].Add("traveling");
            WordsTable[19].Add("treadmill");
            WordsTable[19].Add("treadwear");

            WordsTable[19].Add("tauntingly");
            WordsTable[19].Add("tawdriness");
            WordsTable[19].Add("television");
            WordsTable[19].Add("tenderness");
            WordsTable[19].Add("tetchiness");
            WordsTable[19].Add("thrombosis");
            WordsTable[19].Add("timekeeper");
            WordsTable[19].Add("toothbrush");
            WordsTable[19].Add("turnbuckle");
            WordsTable[19].Add("turtleneck");

            WordsTable[19].Add("tchaikovsky");
            WordsTable[19].Add("teletheater");
            WordsTable[19].Add("touchscreen");
            WordsTable[19].Add("transcendent");
            WordsTable[19].Add("turkmenistan");

            // 'transperation' is the last 't' entry. The 'u' block follows straight after, kept
            // apart only by its slot number, 20.
            WordsTable[19].Add("transperation");
            // Slot 20 ('u'): six 3-letter words at 1 to 6, eight 4-letter at 7 to 14, seven
            // 5-letter at 15 to 21, and one 6-letter word, 'urchin', at 22. GetWord(6, 6) clamps
            // MinLen to 5, so on 'u' it draws from [15, 23), where seven of the eight candidates
            // have 5 letters.
            WordsTable[20].Add("u");
            WordsTable[20].Add("usa");
            WordsTable[20].Add("udo");
            WordsTable[20].Add("ulu");
            WordsTable[20].Add("upo");
            WordsTable[20].Add("use");
            WordsTable[20].Add("ump");
            WordsTable[20].Add("ugly");
            WordsTable[20].Add("ulan");
            WordsTable[20].Add("umbo");
            WordsTable[20].Add("unci");
            WordsTable[20].Add("ulna");
            WordsTable[20].Add("upon");
            WordsTable[20].Add("unco");
            WordsTable[20].Add("user");

            WordsTable[20].Add("ultra");
            WordsTable[20].Add("upper");
            WordsTable[20].Add("unite");
            WordsTable[20].Add("unsex");
            WordsTable[20].Add("upbow");
            WordsTable[20].Add("unfix");
            WordsTable[20].Add("until");
            WordsTable[20].Add("urchin");
            WordsTable[20].Add("unaided");

            WordsTable[20].Add("unicorn");
            WordsTable[20].Add("usonian");
            WordsTable[20].Add("utterly");
            WordsTable[20].Add("ulterior");
            WordsTable[20].Add("ultimate");
            WordsTable[20].Add("umbrella");
            WordsTable[20].Add("undercut");
            WordsTable[20].Add("underdog");
            WordsTable[20].Add("underlay");

            WordsTable[20].Add("unadorned");
            WordsTable[20].Add("unanimous");
            WordsTable[20].Add("unbridled");
            WordsTable[20].Add("underspin");
            WordsTable[20].Add("unfeigned");
            WordsTable[20].Add("ubiquitous");
            WordsTable[20].Add("undercover");
            WordsTable[20].Add("undercrank");
            WordsTable[20].Add("understeer");
            WordsTable[20].Add("unleavened");
            WordsTable[20].Add("ultramodern");
            WordsTable[20].Add("umbraculate");

            WordsTable[20].Add("unannounced");
            WordsTable[20].Add("unacceptable");
            WordsTable[20].Add("unacquainted");
            WordsTable[20].Add("underpinning");
            WordsTable[20].Add("underrotated");
            WordsTable[20].Add("unfathomable");

            WordsTable[20].Add("unaccountable");
            WordsTable[20].Add("underexposure");

            WordsTable[20].Add("unappreciative");

            // Slot 21 ('v'): eight 3-letter words at 1 to 8 and only two 4-letter words, 'vain'
            // and 'vane' at 9 and 10. A 4-to-4 request on 'v' therefore picks between those two.
            WordsTable[21].Add("v");
            WordsTable[21].Add("vac");
            WordsTable[21].Add("van");
            WordsTable[21].Add("var");
            WordsTable[21].Add("vas");
            WordsTable[21].Add("vow");
            WordsTable[21].Add("via");
            WordsTable[21].Add("vox");
            WordsTable[21].Add("vis");

            WordsTable[21].Add("vain");
            WordsTable[21].Add("vane");
            WordsTable[21].Add("valet");
            WordsTable[21].Add("video");
            WordsTable[21].Add("visit");
            WordsTable[21].Add("vodka");

            WordsTable[21].Add("vacant");
            WordsTable[21].Add("vacuum");
            WordsTable[21].Add("vastly");
            WordsTable[21].Add("venice");
            WordsTable[21].Add("versed");
            WordsTable[21].Add("vienna");
            WordsTable[21].Add("viscid");
            WordsTable[21].Add("volley");
            WordsTable[21].Add("volume");
            WordsTable[21].Add("vulgar");

            WordsTable[21].Add("vacuity");
            WordsTable[21].Add("vaguely");
            WordsTable[21].Add("valence");
            WordsTable[21].Add("variant");
            WordsTable[21].Add("vatican");
            WordsTable[21].Add("vermont");
            WordsTable[21].Add("vibrant");
            WordsTable[21].Add("vicinal");
            WordsTable[21].Add("vitiate");

            WordsTable[21].Add("vacation");
            WordsTable[21].Add("vacherin");
            WordsTable[21].Add("valuable");
            WordsTable[21].Add("vanished");
            WordsTable[21].Add("variance");
            WordsTable[21].Add("vehement");
            WordsTable[21].Add("velocity");
            WordsTable[21].Add("venality");
            WordsTable[21].Add("venomous");
            WordsTable[21].Add("vertebra");
            WordsTable[21].Add("vertical");
            WordsTable[21].Add("vinegary");
            WordsTable[21].Add("viperish");
            WordsTable[21].Add("virginia");
            WordsTable[21].Add("virulent");

            WordsTable[21].Add("valentine");
            WordsTable[21].Add("vancouver");
            WordsTable[21].Add("venerable");
            WordsTable[21].Add("veracious");
            WordsTable[21].Add("vestigial");
            WordsTable[21].Add("vexatious");
            WordsTable[21].Add("violation");
            WordsTable[21].Add("vitriolic");
            WordsTable[21].Add("velutinous");
            WordsTable[21].Add("vergeboard");
            WordsTable[21].Add("verifiable");
            WordsTable[21].Add("volatility");
            WordsTable[21].Add("volleyball");

            WordsTable[21].Add("vermiculite");
            WordsTable[21].Add("vinaigrette");

            // Slot 22 ('w'): four 3-letter words at 1 to 4, then sixteen 4-letter words at 5 to
            // 20.
            WordsTable[22].Add("w");
            WordsTable[22].Add("wax");
            WordsTable[22].Add("web");
            WordsTable[22].Add("wet");
            WordsTable[22].Add("woo");

            WordsTable[22].Add("walk");
            WordsTable[22].Add("wall");
            WordsTable[22].Add("wane");
            WordsTable[22].Add("want");
            WordsTable[22].Add("wary");
            WordsTable[22].Add("wasp");
            WordsTable[22].Add("wavy");
            WordsTable[22].Add("weak");
            WordsTable[22].Add("whip");
            WordsTable[22].Add("wide");
            WordsTable[22].Add("wife");
            WordsTable[22].Add("wind");
            WordsTable[22].Add("wine");
            WordsTable[22].Add("wiry");
            WordsTable[22].Add("wolf");
            WordsTable[22].Add("wool");

            WordsTable[22].Add("wacky");
            WordsTable[22].Add("waltz");
            WordsTable[22].Add("watch");
            WordsTable[22].Add("water");
            WordsTable[22].Add("waves");
            WordsTable[22].Add("weary");
            WordsTable[22].Add("wheel");
            WordsTable[22].Add("whiff");
            WordsTable[22].Add("whisk");
            WordsTable[22].Add("wings");
            WordsTable[22].Add("wodge");
            WordsTable[22].Add("wonky");

            WordsTable[22].Add("waiter");
            WordsTable[22].Add("warmth");
            WordsTable[22].Add("warped");
            WordsTable[22].Add("washer");
            WordsTable[22].Add("wedded");
            WordsTable[22].Add("wedged");
            WordsTable[22].Add("weevil");
            WordsTable[22].Add("wheels");
            WordsTable[22].Add("wilson");
            WordsTable[22].Add("window");
            WordsTable[22].Add("winger");
            WordsTable[22].Add("winner");
            WordsTable[22].Add("wipers");
            WordsTable[22].Add("wiring");
            WordsTable[22].Add("wishes");
            WordsTable[22].Add("wither");
            WordsTable[22].Add("wonted");

            WordsTable[22].Add("wadding");
            WordsTable[22].Add("waffles");
            WordsTable[22].Add("wakeful");
            WordsTable[22].Add("walleye");
            WordsTable[22].Add("wanting");
            WordsTable[22].Add("weights");
            WordsTable[22].Add("whiskey");
            WordsTable[22].Add("whistle");
            WordsTable[22].Add("willful");
            WordsTable[22].Add("william");
            WordsTable[22].Add("witless");
            WordsTable[22].Add("wizened");

            WordsTable[22].Add("waitress");
            WordsTable[22].Add("watching");
            WordsTable[22].Add("weakside");
            WordsTable[22].Add("weanling");
            WordsTable[22].Add("windlass");
            WordsTable[22].Add("windward");
            WordsTable[22].Add("wormwood");

            WordsTable[22].Add("wandering");
            WordsTable[22].Add("waspishly");
            WordsTable[22].Add("waxflower");
            WordsTable[22].Add("withdrawn");
            WordsTable[22].Add("woebegone");
            WordsTable[22].Add("wonderful");
            WordsTable[22].Add("worsening");

            WordsTable[22].Add("washington");
            WordsTable[22].Add("watercress");
            WordsTable[22].Add("watermelon");
            WordsTable[22].Add("webspinner");
            WordsTable[22].Add("windflower");
            WordsTable[22].Add("windscreen");
            WordsTable[22].Add("wormburner");
            WordsTable[22].Add("worthwhile");

            WordsTable[22].Add("wafflemaker");
            WordsTable[22].Add("walkingstick");
            WordsTable[22].Add("waterskipper");               

            // Slot 23 ('x') holds 17 words, including two 2-letter ones at 1 and 2. A 5-to-7
            // request takes its start of 5 from the 5-letter pair and its end of 15 from the pair
            // after the 7-letter one. That gives the ten words at 5 to 14.
            WordsTable[23].Add("x");
            WordsTable[23].Add("xi");
            WordsTable[23].Add("xu");
            WordsTable[23].Add("xis");
            WordsTable[23].Add("xyst");

            WordsTable[23].Add("xenia");
            WordsTable[23].Add("xebec");
            WordsTable[23].Add("xenon");
            WordsTable[23].Add("xylem");
            WordsTable[23].Add("xylans");
            WordsTable[23].Add("xystos");
            WordsTable[23].Add("xylyls");

            WordsTable[23].Add("xerotic");
            WordsTable[23].Add("xeruses");

            WordsTable[23].Add("xanthan");
            WordsTable[23].Add("xingjian");
            WordsTable[23].Add("xenophobic"); 

            // Slot 24 ('y') holds 41 words, with three 2-letter words at 1 to 3, so GetWord(2, 2)
            // on 'y' draws from [1, 4). Its longest word, 11 letters, follows the 8-letter run
            // directly, so the index has no 9 or 10 entry.
            WordsTable[24].Add("y");
            WordsTable[24].Add("ya");
            WordsTable[24].Add("yo");
            WordsTable[24].Add("ye");
            WordsTable[24].Add("yag");
            WordsTable[24].Add("yak");
            WordsTable[24].Add("yam");
            WordsTable[24].Add("yep");
            WordsTable[24].Add("you");
            WordsTable[24].Add("yob");

            WordsTable[24].Add("yank");
            WordsTable[24].Add("yell");
            WordsTable[24].Add("yoga");
            WordsTable[24].Add("yeas");
            WordsTable[24].Add("yill");
            WordsTable[24].Add("yett");
            WordsTable[24].Add("yearn");
            WordsTable[24].Add("yeats");
            WordsTable[24].Add("young");
            WordsTable[24].Add("yogin");
            WordsTable[24].Add("yocks");
            WordsTable[24].Add("yodel");
            WordsTable[24].Add("yield");
            WordsTable[24].Add("yucca");
            WordsTable[24].Add("yahoo");
            WordsTable[24].Add("yammer");
            WordsTable[24].Add("yarrow");
            WordsTable[24].Add("yamens");
            WordsTable[24].Add("yapper");
            WordsTable[24].Add("yippie");
            WordsTable[24].Add("yardage");
            WordsTable[24].Add("yaupers");
            WordsTable[24].Add("yelling");
            WordsTable[24].Add("yellows");
            WordsTable[24].Add("yummier");
            WordsTable[24].Add("yippies");

            WordsTable[24].Add("yankking");
            WordsTable[24].Add("yearling");
            WordsTable[24].Add("yearning");
            WordsTable[24].Add("yielding");
            WordsTable[24].Add("yellowsomes");

            // Slot 25 ('z') holds 42 entries. Its runs are 3 letters at 2 to 8, 4 at 9 to 16, 5 at
            // 17 to 24, 6 at 25 to 31, and 7 at 32 to 38.
            WordsTable[25].Add("z");
            WordsTable[25].Add("za");
            WordsTable[25].Add("zip");
            WordsTable[25].Add("zoe");
            WordsTable[25].Add("zag");
            WordsTable[25].Add("zee");
            WordsTable[25].Add("zoo");
            WordsTable[25].Add("zin");
            WordsTable[25].Add("zig");
            WordsTable[25].Add("zill");
            WordsTable[25].Add("zest");
            WordsTable[25].Add("zeus");
            WordsTable[25].Add("zing");
            WordsTable[25].Add("ziti");
            WordsTable[25].Add("zone");
            WordsTable[25].Add("zoon");
            WordsTable[25].Add("zoos");
            WordsTable[25].Add("zebra");
            WordsTable[25].Add("zilch");
            WordsTable[25].Add("zippy");
            WordsTable[25].Add("zaire");
            WordsTable[25].Add("zests");
            WordsTable[25].Add("zebus");
            WordsTable[25].Add("zlote");
            // A second 'zippy', at index 24; the first is at 19. Both count toward the weight of
            // 'z', and a 5-to-7 request on 'z' spans [17, 39), so it returns 'zippy' with a chance
            // of 2 in 22.
            WordsTable[25].Add("zippy");
            WordsTable[25].Add("zephyr");
            WordsTable[25].Add("zombie");
            WordsTable[25].Add("zaffer");
            WordsTable[25].Add("zoning");
            WordsTable[25].Add("zizzle");
            WordsTable[25].Add("zinger");
            WordsTable[25].Add("zombis");
            WordsTable[25].Add("zachary");
            WordsTable[25].Add("zippers");
            WordsTable[25].Add("zelkova");
            WordsTable[25].Add("zebroid");
            WordsTable[25].Add("zappier");
            WordsTable[25].Add("zesting");
            WordsTable[25].Add("zillion");
            WordsTable[25].Add("zwieback");
            WordsTable[25].Add("zigzagging");
            WordsTable[25].Add("zwitterion");
        }
        // Runs after either source has filled the lists, so the word counts it divides by are
        // final. Every list must be non-empty, because it reads the first word of each one.
        PostProcessWordTable(ref WordsTable);

        // The length index is built last, over whichever lists ended up in WordsTable. Each Init
        // creates it anew, so it never mixes with an earlier index.
        WordsLenIndex = new List<pair>[26];
        for (int i = 0; i < 26; ++i) {
            WordsLenIndex[i] = new List<pair>();
        }

        // For each letter, walks its words in list order and records a (length, index) pair
        // whenever a word is longer than the last recorded length. Because the lists are grouped
        // by ascending length, each pair marks the start of a run, and the following pair's index
        // marks where that run ends.
        for (int i = 0; i < 26; ++i) {
            for (int j = 0; j < WordsTable[i].Count; ++j) {
                // Check for Duplicate Index
                if(WordsLenIndex[i].Count >= 1) {
                    // Compares against the length of the most recent pair. In slot 10, 'k' records
                    // (1,0), 'key' records (3,1) and 'keel' records (4,2). 'keen' at 3 is then
                    // skipped, because 4 is not greater than 4. A word shorter than one before it
                    // is skipped as well, and it then sits inside the longer run's span.
                    if( WordsTable[i][j].Length <= WordsLenIndex[i][WordsLenIndex[i].Count-1].first ) {
                        // Skipped words stay in WordsTable and can still be drawn; they just add
                        // no pair.
                        continue;
                    }
                }
                // NOT a Duplicate
                WordsLenIndex[i].Add(new pair(WordsTable[i][j].Length,j));
            }
        }
    }

    /// <summary>
    /// Turns a length range into a half-open span [first, second) of indexes into
    /// WordsTable[wordidx], putting -1 in any field whose bound is not found. For 'q' with lengths
    /// 4 to 6, the first pair of length at least 4 is (4,1). The last pair of length at most 6 is
    /// (6,12), and it is followed by (7,16). So the result is (1, 16), the fifteen words at 1 to
    /// 15.
    /// </summary>
    private pair _GetAvalibleIndexRange(int wordidx, int min, int max) {
        pair ret = new pair();
        // Both fields start at -1, which _GetWordFromCollection treats as a bound that was not
        // found.
        ret.first = -1;
        ret.second = -1;
        // First bound: the earliest pair whose length is at least min gives the span start. If min
        // exceeds every recorded length, first stays -1, for example min 11 on the 'x' list, whose
        // longest word has 10 letters.
        for (int i = 0; i < WordsLenIndex[wordidx].Count; ++i) {
            if (WordsLenIndex[wordidx][i].first >= min) {
                ret.first = WordsLenIndex[wordidx][i].second;
                // Pairs are ascending, so the first match is the shortest length that qualifies.
                break;
            }
        }

        // Second bound: scanning from the longest pair down, the first pair whose length is at
        // most max is the last run inside the range, and the span ends where the run after it
        // starts.
        for (int i = WordsLenIndex[wordidx].Count - 1; i >= 0; --i) {
            if (WordsLenIndex[wordidx][i].first <= max) {
                // If that run is the last one in the list there is no following pair, so the end
                // is the list's Count, one past the final word.
                if (i + 1 == WordsLenIndex[wordidx].Count) {
                    ret.second = WordsTable[wordidx].Count;
                }
                else {
                    // Otherwise the next pair's start index is the exclusive end. In 'q' with max
                    // 6, the run (6,12) is followed by (7,16), which gives 16.
                    ret.second = WordsLenIndex[wordidx][i + 1].second;
                }
                // If max is below the shortest recorded length, for example 0 on a list that
                // starts with the bare letter, no pair matches and second stays -1.
                break;
            }
        }
        // A result whose first is not below second, such as (1, 1) for 'q' with lengths 3 to 3,
        // means the range holds no word. Callers must check for this as well as for -1.
        return ret;
    }

    /// <summary>
    /// Returns a random word from letter idx whose length falls in the requested range, or
    /// string.Empty when either bound could not be found or no length lies between them. A
    /// successful pick marks the letter as in use.
    /// </summary>
    private string _GetWordFromCollection(int idx, int MinLen, int MaxLen) {
        // Asks for the span of indexes whose word lengths lie between MinLen and MaxLen inclusive.
        pair p = _GetAvalibleIndexRange(idx, MinLen, MaxLen);
        // An empty range means no word has a length inside the bounds.
        if (p.first < 0 || p.second < 0 || p.first >= p.second) {
            // Returns before touching lastIndexs, so a failed attempt leaves the letter free and
            // GetWord can retry it with the any-length range.
            return string.Empty;
        }
        // Marks the letter busy only on success. Any non-negative value would do for GetWord's
        // test.
        lastIndexs[idx] = 1;
        // The int overload of UnityEngine.Random.Range excludes its upper bound, so the exclusive
        // end p.second is never picked. For 'x' with lengths 5 to 7, p is (5, 15) and the index is
        // one of 5 to 14.
        return WordsTable[idx][UnityEngine.Random.Range(p.first, p.second)];
    }

    /// <summary>
    /// A pair of ints used two ways: as a length-index entry (length, start index) and as a span
    /// (start, exclusive end) from _GetAvalibleIndexRange. Being a struct it is copied on
    /// assignment, and new pair() leaves both fields at 0, so callers that need -1 must set it
    /// themselves.
    /// </summary>
    private struct pair {
        public int first;
        public int second;
        public pair(int n1, int n2) {
            first = n1;
            second = n2;
        }
    }
    /// <summary>
    /// Builds _m_wordConditionList: one interval per list, laid end to end from 0 in list order,
    /// each as wide as that list's share of all words. With a total of 1000 words, a first list of
    /// 50 gets [0, 0.05) and a second list of 40 gets [0.05, 0.09). Together the intervals cover
    /// about [0, 1).
    /// </summary>
    private void PostProcessWordTable(ref List<string>[] wordsTable) {


        // Counts every entry, duplicates included, so a word added twice adds two to its letter's
        // weight.
        int AllWordsCount = 0;
        foreach (List<string> list in wordsTable) {
            AllWordsCount += list.Count;
        }

        // Lists are visited in slot order, 0 to 25, so their intervals appear in that order in the
        // list GetAtoZ scans.
        foreach (List<string> list in wordsTable) {
            // Calculate the dynamic seed by words count
            float seed = (float)list.Count / (float)AllWordsCount;
            // Each start is recomputed as the sum of the widths of all entries already in the
            // list, so entry k starts where entry k-1 ends. Because the list is never cleared,
            // this sum also includes entries left by any earlier Init.
            float lowBound = 0.0f;
            // Calculate the start point of current word string
            foreach (WordCondition wc in _m_wordConditionList) {
                lowBound += wc.m_seed;
            }
            // Generate an word condition and add to the list
            WordCondition oneWordCondition = new WordCondition();
            oneWordCondition.m_lowBound = lowBound;
            // The upper bound is the start plus the width. Float rounding means the last upper
            // bound may not land exactly on 1.0, and any draw at or beyond it goes to GetAtoZ's
            // fallback of 0.
            oneWordCondition.m_upperBound = lowBound + seed;
            // The width is kept so that later entries can add it into their start.
            oneWordCondition.m_seed = seed;
            // The letter index comes from the first character of the list's first word, not from
            // the loop position. For the built-in lists the two agree. list[0] throws on an empty
            // list, and list[0][0] throws on an empty first word.
            oneWordCondition.m_index = list[0][0] - 'a';
            _m_wordConditionList.Add(oneWordCondition);
        }
    }

    /// <summary>
    /// One interval of the letter draw: a number r selects m_index when m_lowBound &lt;= r &lt;
    /// m_upperBound. m_seed is the interval's width, which PostProcessWordTable sums to place later
    /// intervals.
    /// </summary>
    private class WordCondition {
        public float m_lowBound;
        /// <summary>
        /// The 1.0 default is always replaced in PostProcessWordTable before the entry is used.
        /// </summary>
        public float m_upperBound = 1.0f;
        public float m_seed;
        public int m_index;
    }
    /// <summary>
    /// Maps a number in [0, 1] to a letter index by scanning the intervals in order and returning
    /// the first one that contains it. With the 50- and 40-word lists from PostProcessWordTable's
    /// example, 0.07 falls in [0.05, 0.09) and returns the second list's letter.
    /// </summary>
    private int GetAtoZ(float randomNumber) {
        foreach (WordCondition wc in _m_wordConditionList) {
            // The lower bound is inclusive and the upper bound exclusive, so a number on a shared
            // boundary belongs to the later interval: 0.05 selects the second list, not the first.
            if (randomNumber >= wc.m_lowBound && randomNumber < wc.m_upperBound) {
                return wc.m_index;
            }
        }
        // Reached when no interval contains the number, for example exactly 1.0 when the last
        // upper bound is 1.0, or when the list is empty. Slot 0, the letter 'a', then becomes the
        // starting point.
        return 0;
    }
}
