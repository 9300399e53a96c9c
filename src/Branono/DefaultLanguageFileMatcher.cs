/*
 * Declares the default language-file matcher as the Android matcher with nothing added.
 */
using UnityEngine;

namespace Branono{

	public class DefaultLanguageFileMatcher : DefaultLanguageFileMatcherAndroid {
	}
}
