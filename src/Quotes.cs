/*
 * Picks a random win or lose quote and returns it with its author, joined by a pipe.
 */
using UnityEngine;

public class Quotes {
	static string[] winQuotes = {"War does not determine who is right - only who is left.", "In war there is no prize for the runner-up.",
		"We make war that we may live in peace.", "It is fatal to enter any war without the will to win it."};
	/// <summary>
	/// Authors pair with quotes by index, so the arrays in each pair must keep the same length and
	/// order.
	/// </summary>
	static string[] winAuthors = {"Bertrand Russell", "General Omar Bradley", "Aristotle", "General Douglas MacArthur"};
	
	static string[] loseQuotes = {"It is only the dead who have seen the end of war.",
		"You can no more win a war than you can win an earthquake.", 
		"An eye for an eye only makes the whole world blind.",
		"Violence is the first refuge of the incompetent.",
		"All warfare is based on deception.",
		"Mankind must put an end to war before war puts an end to mankind.",
		"An unjust peace is better than a just war."};

	static string[] loseAuthors = {"Plato", 
		"Jeannette Rankin", 
		"Mahatma Gandhi", 
		"Issac Asimov", 
		"Sun Tzu", 
		"John F. Kennedy", 
		"Cicero",
		};
	
	public static string GimmeAWinQuote () {
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length - 1
		// can come up.
		int num = Random.Range(0,winQuotes.Length);
		return winQuotes[num]+"|"+winAuthors[num];
	}
	public static string GimmeALoseQuote () {
		int num = Random.Range(0,loseQuotes.Length);
		return loseQuotes[num]+"|"+loseAuthors[num];
	}
}
