/*
 * Text presenter contract: content set as a coroutine, show or hide returning a float, and
 * continuing.
 */
using System.Collections;

public interface IScriptwriter {
	IEnumerator SetContent (string text, bool autoContinue = false);
	float Show (bool show = true);
	void Continue ();
}
