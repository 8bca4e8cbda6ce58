using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using Xunit;

namespace PelneRix.Tests
{
    /// <summary>
    /// The string table as OnScreenKeyBoard reads it.
    /// </summary>
    public class ResourcesTests
    {
        [Fact]
        public void OnScreenKeyboardCaptionsAreSingleCharacters()
        {
            // The keyboard types a key's caption only when it is one character long.
            ResourceManager resources = new ResourceManager("PelneRix.Properties.Resources", typeof(TagMapCollection).Assembly);
            ResourceSet set = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            var keys = set.Cast<DictionaryEntry>().Where(x => ((string)x.Key).StartsWith("Keypad_Shift_")).ToList();
            Assert.Equal(80, keys.Count);
            Assert.All(keys, x => Assert.Single((string)x.Value));
        }
    }
}
