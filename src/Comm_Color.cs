/*
 * Builds an in-memory table that maps string keys to Unity Color values and answers lookups
 * against it. The constructor fills one private dictionary with every entry. The keys come in two
 * styles: capitalized names ending in _Back or _Bottom, and lowercase names made of a word, a
 * color word and sometimes a _1 suffix. GetColor is the only way to read the table. It returns the
 * stored color when the key matches exactly, including case, and opaque black for any key it does
 * not hold. Nothing modifies the table after construction, so an instance keeps the same fixed
 * data for its whole life.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a plain class, not a component, so it is created with new. Every instance builds and
/// keeps its own copy of the whole table, which means the cost of all the Add calls is paid once
/// per instance created.
/// </summary>
public class Comm_Color
{
	/// <summary>
	/// Maps each key to its color. The default string comparer is ordinal and case-sensitive. That
	/// is why Cactus_Back and cactus_green, or Orange_Back and orange_orange, are separate keys,
	/// and why a lookup must match case exactly. The field initializer runs before the constructor
	/// body, so the dictionary already exists when the Add calls below run.
	/// </summary>
	private Dictionary<string, Color> m_dt = new Dictionary<string, Color>();
	/// <summary>
	/// Fills the table using Dictionary.Add, which throws ArgumentException if the key is already
	/// present. Adding any key twice, in any group below, makes construction fail, and the caller
	/// gets no instance. The order of Add calls does not affect lookups. Every Color here uses the
	/// three-argument constructor, which sets alpha to 1, so every stored color is fully opaque.
	/// </summary>
	public Comm_Color() 
	{
		// Capitalized keys pair a name with _Back and _Bottom. In the Petal pair, red stays at 1
		// while green and blue are higher in the Bottom color: (1, 0.529, 0.788) against (1,
		// 0.369, 0.718). Components are floats from 0 to 1. To compare with an 8-bit value,
		// multiply by 255, so 0.718 maps to about 183.
		m_dt.Add("Petal_Back", new Color(1f, 0.369f, 0.718f));
		m_dt.Add("Petal_Bottom", new Color(1f, 0.529f, 0.788f));
		m_dt.Add("Cactus_Back", new Color(1f, 0.486f, 0.486f));
		m_dt.Add("Cactus_Bottom", new Color(1f, 0.576f, 0.576f));
		m_dt.Add("Carrot_Back", new Color(1f, 0.714f, 0.263f));
		m_dt.Add("Carrot_Bottom", new Color(1f, 0.839f, 0.353f));
		m_dt.Add("Paw_Back", new Color(0.278f, 0.871f, 0.459f));
		m_dt.Add("Paw_Bottom", new Color(0.404f, 0.925f, 0.535f));
		m_dt.Add("Cat_Back", new Color(0.18f, 0.698f, 1f));
		m_dt.Add("Cat_Bottom", new Color(0.349f, 0.765f, 1f));
		m_dt.Add("Watermelon_Back", new Color(0.059f, 0.863f, 0.608f));
		m_dt.Add("Watermelon_Bottom", new Color(0.216f, 0.957f, 0.722f));
		m_dt.Add("MilkTea_Back", new Color(0.788f, 0.471f, 0.992f));
		m_dt.Add("MilkTea_Bottom", new Color(0.827f, 0.561f, 0.996f));
		m_dt.Add("House_Back", new Color(0.961f, 0.451f, 0.925f));
		m_dt.Add("House_Bottom", new Color(0.961f, 0.557f, 0.933f));
		m_dt.Add("Icecream_Back", new Color(0.114f, 0.816f, 0.631f));
		m_dt.Add("Icecream_Bottom", new Color(0.216f, 0.886f, 0.71f));
		m_dt.Add("Perfume_Back", new Color(0.694f, 0.467f, 0.965f));
		m_dt.Add("Perfume_Bottom", new Color(0.776f, 0.584f, 0.996f));
		m_dt.Add("Bear_Back", new Color(1f, 0.761f, 0.298f));
		m_dt.Add("Bear_Bottom", new Color(1f, 0.859f, 0.455f));
		m_dt.Add("Dress_Back", new Color(0.263f, 0.82f, 0.357f));
		m_dt.Add("Dress_Bottom", new Color(0.4f, 0.914f, 0.486f));
		m_dt.Add("Candy_Back", new Color(1f, 0.478f, 0.514f));
		m_dt.Add("Candy_Bottom", new Color(1f, 0.588f, 0.616f));
		m_dt.Add("Rainbow_Back", new Color(0.451f, 0.514f, 1f));
		m_dt.Add("Rainbow_Bottom", new Color(0.576f, 0.627f, 1f));
		m_dt.Add("Cake_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Cake_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Flipflops_Back", new Color(1f, 0.553f, 0.31f));
		m_dt.Add("Flipflops_Bottom", new Color(1f, 0.631f, 0.431f));
		// Hat_Back and Hat_Bottom hold the same numbers as Cake_Back and Cake_Bottom above. Color
		// is a struct, so each entry keeps its own copy. Editing one pair leaves the other
		// unchanged, so a shared value must be changed in every key that uses it.
		m_dt.Add("Hat_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Hat_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Avocado_Back", new Color(1f, 0.541f, 0.357f));
		m_dt.Add("Avocado_Bottom", new Color(1f, 0.639f, 0.498f));
		m_dt.Add("Shell_Back", new Color(0.114f, 0.816f, 0.631f));
		m_dt.Add("Shell_Bottom", new Color(0.216f, 0.886f, 0.71f));
		m_dt.Add("Sock_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Sock_Bottom", new Color(0.965f, 0.557f, 0.937f));
		// Kite and Umbrella add only their Back entries here. Their Bottom entries come after the
		// Bread-to-Spaceship Back entries below, so finding both halves of a pair may mean looking
		// across groups.
		m_dt.Add("Kite_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Umbrella_Back", new Color(0.114f, 0.816f, 0.631f));

		// The Back entries for Bread through Spaceship come first, and their Bottom entries follow
		// as a separate run. Lookups depend only on each key appearing once, not on where it is
		// added.
		m_dt.Add("Bread_Back", new Color(0.18f, 0.694f, 1f));
		m_dt.Add("Crab_Back", new Color(0.059f, 0.863f, 0.608f));
		m_dt.Add("Crown_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Duck_Back", new Color(1f, 0.482f, 0.486f));
		// Donuts_Back has a red component of exactly 0. It is still distinct from the (0, 0, 0)
		// fallback that GetColor returns, because its green and blue are not 0.
		m_dt.Add("Donuts_Back", new Color(0f, 0.769f, 0.733f));
		m_dt.Add("Lipstick_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Orange_Back", new Color(0.075f, 0.835f, 0.592f));
		m_dt.Add("Spaceship_Back", new Color(0.776f, 0.392f, 1f));
		// These are the Bottom halves of Kite and Umbrella, whose Back entries were added before
		// the Bread group.
		m_dt.Add("Kite_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Umbrella_Bottom", new Color(0.216f, 0.886f, 0.71f));

		// The Bottom entries for Bread through Spaceship, in the same name order as their Back
		// entries above.
		m_dt.Add("Bread_Bottom", new Color(0.349f, 0.765f, 1f));
		m_dt.Add("Crab_Bottom", new Color(0.216f, 0.961f, 0.725f));
		m_dt.Add("Crown_Bottom", new Color(0.965f, 0.557f, 0.937f));
		m_dt.Add("Duck_Bottom", new Color(1f, 0.576f, 0.576f));
		m_dt.Add("Donuts_Bottom", new Color(0f, 0.851f, 0.808f));
		m_dt.Add("Lipstick_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Orange_Bottom", new Color(0.188f, 0.937f, 0.698f));
		m_dt.Add("Spaceship_Bottom", new Color(0.835f, 0.553f, 1f));

		// From here on, each name's Back and Bottom entries sit next to each other again.
		// Octopus_Bottom has red 0.996, just under Octopus_Back's 1, so a Bottom color is not
		// higher than its Back color in every component.
		m_dt.Add("Conch_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Conch_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Cream_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Cream_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Octopus_Back", new Color(1f, 0.761f, 0.302f));
		m_dt.Add("Octopus_Bottom", new Color(0.996f, 0.859f, 0.451f));
		m_dt.Add("Fish_Back", new Color(1f, 0.545f, 0.361f));
		m_dt.Add("Fish_Bottom", new Color(1f, 0.635f, 0.502f));
		m_dt.Add("Pianokey_Back", new Color(0f, 0.761f, 0.749f));
		m_dt.Add("Pianokey_Bottom", new Color(0f, 0.835f, 0.82f));
		m_dt.Add("Milk_Back", new Color(1f, 0.761f, 0.302f));
		m_dt.Add("Milk_Bottom", new Color(0.996f, 0.859f, 0.451f));

		// Several value pairs in this run repeat across names. Washer, Cookies and Conch all hold
		// (1, 0.459, 0.604) for Back and (1, 0.6, 0.706) for Bottom. A lookup returns the copy
		// stored under the exact key requested.
		m_dt.Add("Lollipop_Back", new Color(0.059f, 0.863f, 0.608f));
		m_dt.Add("Lollipop_Bottom", new Color(0.216f, 0.961f, 0.725f));
		m_dt.Add("Washer_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Washer_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Fridge_Back", new Color(0.263f, 0.82f, 0.357f));
		m_dt.Add("Fridge_Bottom", new Color(0.396f, 0.914f, 0.486f));
		m_dt.Add("Cookies_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Cookies_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Clown_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Clown_Bottom", new Color(0.965f, 0.557f, 0.937f));
		m_dt.Add("Pot_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Pot_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Sailboat_Back", new Color(1f, 0.482f, 0.486f));
		m_dt.Add("Sailboat_Bottom", new Color(1f, 0.576f, 0.576f));
		m_dt.Add("Elephant_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Elephant_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Camera_Back", new Color(0.059f, 0.863f, 0.608f));
		m_dt.Add("Camera_Bottom", new Color(0.216f, 0.961f, 0.725f));

		// Monkey, Glasses, Popsicle, Owl and Clock keep adjacent Back/Bottom pairs. Owl matches
		// Octopus and Milk value for value, including the Bottom red of 0.996.
		m_dt.Add("Monkey_Back", new Color(1f, 0.714f, 0.263f));
		m_dt.Add("Monkey_Bottom", new Color(1f, 0.839f, 0.353f));
		m_dt.Add("Glasses_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Glasses_Bottom", new Color(0.965f, 0.557f, 0.937f));
		m_dt.Add("Popsicle_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Popsicle_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Owl_Back", new Color(1f, 0.761f, 0.302f));
		m_dt.Add("Owl_Bottom", new Color(0.996f, 0.859f, 0.451f));
		m_dt.Add("Clock_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Clock_Bottom", new Color(0.965f, 0.557f, 0.937f));
		// From Magicwand to Sunflower, all eleven Back entries are listed first. The matching
		// Bottom entries follow in the same name order, starting at Magicwand_Bottom.
		m_dt.Add("Magicwand_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Penguin_Back", new Color(0f, 0.761f, 0.749f));
		m_dt.Add("Pineapple_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Roadcone_Back", new Color(0.075f, 0.835f, 0.592f));
		m_dt.Add("Chick_Back", new Color(1f, 0.482f, 0.486f));
		m_dt.Add("Fireballoon_Back", new Color(0.776f, 0.392f, 1f));
		m_dt.Add("Car_Back", new Color(0.961f, 0.451f, 0.929f));
		m_dt.Add("Love_Back", new Color(1f, 0.459f, 0.604f));
		m_dt.Add("Frenchfries_Back", new Color(0.451f, 0.51f, 1f));
		m_dt.Add("Handle_Back", new Color(1f, 0.761f, 0.302f));
		m_dt.Add("Sunflower_Back", new Color(0f, 0.769f, 0.733f));

		// These are the Bottom entries for the eleven names whose Back entries were just added,
		// from Magicwand to Sunflower.
		m_dt.Add("Magicwand_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Penguin_Bottom", new Color(0f, 0.835f, 0.82f));
		m_dt.Add("Pineapple_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Roadcone_Bottom", new Color(0.188f, 0.937f, 0.698f));
		m_dt.Add("Chick_Bottom", new Color(1f, 0.576f, 0.576f));
		m_dt.Add("Fireballoon_Bottom", new Color(0.835f, 0.553f, 1f));
		m_dt.Add("Car_Bottom", new Color(0.965f, 0.557f, 0.937f));
		m_dt.Add("Love_Bottom", new Color(1f, 0.6f, 0.706f));
		m_dt.Add("Frenchfries_Bottom", new Color(0.576f, 0.627f, 1f));
		m_dt.Add("Handle_Bottom", new Color(0.996f, 0.859f, 0.451f));
		m_dt.Add("Sunflower_Bottom", new Color(0f, 0.851f, 0.808f));


		// Lowercase keys start with a lowercase name followed by a color word. Because the
		// comparer is case-sensitive, they never collide with the capitalized keys above, even
		// where the name is the same word. The color word is only part of the key string; the
		// stored numbers are what GetColor returns.
		m_dt.Add("flower_yellow", new Color(1f, 0.882f, 0.271f));
		m_dt.Add("cactus_green", new Color(0.471f, 0.812f, 0.282f));
		m_dt.Add("carrot_orange", new Color(1f, 0.424f, 0.235f));
		m_dt.Add("carrot_green", new Color(0.412f, 0.867f, 0.11f));
		m_dt.Add("paw_yellow", new Color(1f, 0.859f, 0.62f));
		m_dt.Add("paw_orange", new Color(1f, 0.557f, 0.439f));
		m_dt.Add("cat_orange", new Color(0.961f, 0.596f, 0.125f));
		// A trailing _1 only makes a second key with the same name and color word unique. It says
		// nothing about how close the two values are: cat_orange is (0.961, 0.596, 0.125) and
		// cat_orange_1 is (1, 0.957, 0.863).
		m_dt.Add("cat_orange_1", new Color(1f, 0.957f, 0.863f));
		m_dt.Add("cat_brown", new Color(0.239f, 0.145f, 0.035f));
		m_dt.Add("watermelon_red", new Color(1f, 0.29f, 0.388f));
		m_dt.Add("watermelon_green", new Color(0.161f, 0.804f, 0.341f));
		// Dark entries such as watermelon_black at (0.145, 0.145, 0.145) still have nonzero
		// components, so they cannot be mistaken for the black fallback returned for a missing
		// key.
		m_dt.Add("watermelon_black", new Color(0.145f, 0.145f, 0.145f));
		m_dt.Add("milktea_pink", new Color(1f, 0.631f, 0.635f));
		m_dt.Add("milktea_red", new Color(0.839f, 0.22f, 0.22f));
		m_dt.Add("milktea_brown", new Color(0.522f, 0.122f, 0.122f));
		m_dt.Add("house_orange", new Color(0.961f, 0.522f, 0.306f));
		m_dt.Add("house_pink", new Color(1f, 0.404f, 0.525f));
		m_dt.Add("house_purple", new Color(0.745f, 0.463f, 0.961f));
		m_dt.Add("house_yellow", new Color(1f, 0.918f, 0.38f));
		m_dt.Add("icecream_pink", new Color(1f, 0.588f, 0.671f));
		m_dt.Add("icecream_pink_1", new Color(1f, 0.902f, 0.906f));
		m_dt.Add("icecream_green", new Color(0.788f, 0.941f, 0.267f));
		m_dt.Add("icecream_orange", new Color(0.875f, 0.498f, 0.208f));
		m_dt.Add("icecream_yellow", new Color(1f, 0.847f, 0.443f));
		m_dt.Add("perfume_red", new Color(1f, 0.255f, 0.388f));
		m_dt.Add("perfume_pink", new Color(1f, 0.58f, 0.749f));
		m_dt.Add("perfume_orange", new Color(1f, 0.424f, 0.196f));
		m_dt.Add("perfume_blue", new Color(0.286f, 0.894f, 1f));
		m_dt.Add("perfume_blue_1", new Color(0.757f, 0.98f, 1f));
		m_dt.Add("bear_red", new Color(1f, 0.49f, 0.388f));
		m_dt.Add("bear_brown", new Color(0.62f, 0.18f, 0.118f));
		m_dt.Add("dress_yellow", new Color(1f, 0.765f, 0.196f));
		m_dt.Add("dress_red", new Color(1f, 0.333f, 0.455f));
		m_dt.Add("dress_blue", new Color(0.675f, 1f, 0.949f));
		m_dt.Add("dress_pink", new Color(1f, 0.635f, 0.741f));
		m_dt.Add("candy_blue", new Color(0.678f, 0.969f, 0.976f));
		m_dt.Add("candy_green", new Color(0.584f, 0.867f, 0.29f));
		m_dt.Add("candy_yellow", new Color(1f, 0.878f, 0.318f));
		m_dt.Add("candy_pink", new Color(1f, 0.569f, 0.914f));
		m_dt.Add("rainbow_red", new Color(1f, 0.416f, 0.506f));
		m_dt.Add("rainbow_orange", new Color(1f, 0.71f, 0.318f));
		m_dt.Add("rainbow_yellow", new Color(0.957f, 0.984f, 0.416f));
		m_dt.Add("rainbow_green", new Color(0.471f, 0.886f, 0.349f));
		m_dt.Add("rainbow_blue", new Color(0.784f, 0.976f, 1f));
		m_dt.Add("cake_yellow", new Color(0.996f, 1f, 0.839f));
		m_dt.Add("cake_yellow_1", new Color(1f, 0.827f, 0.318f));
		m_dt.Add("cake_red", new Color(0.996f, 0.42f, 0.478f));
		m_dt.Add("flipflops_pink", new Color(1f, 0.557f, 0.78f));
		m_dt.Add("flipflops_green", new Color(0.349f, 0.937f, 0.486f));
		m_dt.Add("flipflops_blue", new Color(0.565f, 1f, 0.925f));
		m_dt.Add("hat_pink", new Color(1f, 0.522f, 0.722f));
		m_dt.Add("hat_yellow", new Color(1f, 0.863f, 0.278f));
		m_dt.Add("hat_blue", new Color(0.478f, 0.933f, 1f));
		m_dt.Add("hat_orange", new Color(1f, 0.608f, 0.149f));
		m_dt.Add("avocado_brown", new Color(0.788f, 0.443f, 0.129f));
		m_dt.Add("avocado_yellow", new Color(1f, 0.878f, 0.361f));
		m_dt.Add("avocado_green", new Color(0.212f, 0.463f, 0.094f));
		m_dt.Add("avocado_green_1", new Color(0.086f, 0.643f, 0.059f));
		m_dt.Add("shell_green", new Color(0.757f, 0.898f, 0f));
		m_dt.Add("shell_red", new Color(1f, 0.459f, 0.522f));
		m_dt.Add("shell_yellow", new Color(1f, 0.89f, 0.118f));
		m_dt.Add("shell_orange", new Color(0.992f, 0.635f, 0.149f));
		m_dt.Add("sock_orange", new Color(1f, 0.518f, 0.337f));
		m_dt.Add("sock_green", new Color(0.141f, 0.847f, 0.757f));
		m_dt.Add("sock_purple", new Color(0.702f, 0.643f, 1f));
		m_dt.Add("sock_yellow", new Color(1f, 0.902f, 0.369f));
		m_dt.Add("kite_orange", new Color(1f, 0.486f, 0.282f));
		m_dt.Add("kite_green", new Color(0.325f, 0.792f, 0.267f));
		m_dt.Add("kite_blue", new Color(0.451f, 0.698f, 1f));
		m_dt.Add("kite_yellow", new Color(1f, 0.773f, 0.282f));
		m_dt.Add("kite_yellow_1", new Color(1f, 0.898f, 0.776f));
		m_dt.Add("umbrella_pink", new Color(1f, 0.8f, 0.839f));
		m_dt.Add("umbrella_green", new Color(0.2f, 0.784f, 0.31f));
		m_dt.Add("umbrella_yellow", new Color(1f, 0.847f, 0.361f));
		m_dt.Add("umbrella_orange", new Color(1f, 0.557f, 0.231f));
		m_dt.Add("umbrella_yellow_1", new Color(1f, 0.976f, 0.898f));
		m_dt.Add("umbrella_red", new Color(1f, 0.416f, 0.455f));
		m_dt.Add("bread_yellow", new Color(1f, 0.745f, 0.212f));
		// The stored value is what callers receive, whatever the key's color word says.
		// bread_orange holds (1, 0.976, 0.933), while bread_orange_1 holds (0.937, 0.498, 0.004).
		m_dt.Add("bread_orange", new Color(1f, 0.976f, 0.933f));
		m_dt.Add("bread_yellow_1", new Color(1f, 0.902f, 0.306f));
		m_dt.Add("bread_orange_1", new Color(0.937f, 0.498f, 0.004f));
		m_dt.Add("bread_green", new Color(0.42f, 0.753f, 0.125f));
		m_dt.Add("bread_red", new Color(1f, 0.169f, 0.216f));
		m_dt.Add("bread_blackred", new Color(0.224f, 0.043f, 0.059f));
		m_dt.Add("crab_red", new Color(1f, 0.392f, 0.455f));
		m_dt.Add("crab_red_1", new Color(0.929f, 0.251f, 0.329f));
		m_dt.Add("crab_yellow", new Color(1f, 0.765f, 0.102f));
		m_dt.Add("crab_orange", new Color(1f, 0.522f, 0.18f));
		m_dt.Add("crab_brown", new Color(0.302f, 0.129f, 0.075f));
		m_dt.Add("crown_orange", new Color(1f, 0.549f, 0.2f));
		m_dt.Add("crown_yellow", new Color(1f, 0.847f, 0.239f));
		m_dt.Add("crown_red", new Color(0.984f, 0.31f, 0.263f));
		m_dt.Add("crown_green", new Color(0.243f, 0.89f, 0.29f));
		m_dt.Add("crown_blue", new Color(0.357f, 0.925f, 1f));
		m_dt.Add("crown_green_1", new Color(0.925f, 1f, 0.702f));
		m_dt.Add("crown_purple", new Color(0.6f, 0.541f, 1f));
		m_dt.Add("duck_orange", new Color(0.922f, 0.388f, 0f));
		m_dt.Add("duck_yellow", new Color(0.992f, 0.82f, 0f));
		m_dt.Add("duck_orange_1", new Color(1f, 0.588f, 0.004f));
		m_dt.Add("duck_black", new Color(0.118f, 0.118f, 0.118f));
		m_dt.Add("duck_yellow_1", new Color(1f, 0.984f, 0.902f));
		m_dt.Add("donuts_yellow", new Color(1f, 0.886f, 0.4f));
		m_dt.Add("donuts_pink", new Color(1f, 0.463f, 0.655f));
		m_dt.Add("donuts_green", new Color(0.502f, 0.855f, 0.329f));
		m_dt.Add("donuts_red", new Color(0.98f, 0.161f, 0.278f));
		m_dt.Add("donuts_purple", new Color(0.604f, 0.357f, 1f));
		m_dt.Add("lipstick_red", new Color(0.847f, 0.169f, 0.106f));
		m_dt.Add("lipstick_yellow", new Color(1f, 0.886f, 0.451f));
		m_dt.Add("lipstick_orange", new Color(1f, 0.733f, 0.075f));
		m_dt.Add("lipstick_black", new Color(0.18f, 0.18f, 0.18f));
		m_dt.Add("orange_orange", new Color(1f, 0.557f, 0.004f));
		m_dt.Add("orange_yellow", new Color(1f, 0.992f, 0.722f));
		m_dt.Add("orange_orange_1", new Color(1f, 0.729f, 0.004f));
		m_dt.Add("spaceship_green", new Color(0.192f, 0.859f, 0.725f));
		m_dt.Add("spaceship_green_1", new Color(0.843f, 1f, 0.953f));
		m_dt.Add("spaceship_orange", new Color(1f, 0.694f, 0.067f));
		m_dt.Add("spaceship_red", new Color(1f, 0.416f, 0.451f));
		m_dt.Add("spaceship_yellow", new Color(1f, 0.898f, 0.122f));
		m_dt.Add("conch_green", new Color(0.757f, 0.894f, 0.004f));
		m_dt.Add("conch_yellow", new Color(1f, 0.98f, 0.89f));
		m_dt.Add("cream_blue", new Color(0.267f, 0.875f, 0.965f));
		m_dt.Add("cream_yellow", new Color(1f, 0.992f, 0.698f));
		m_dt.Add("cream_orange", new Color(1f, 0.675f, 0.051f));
		m_dt.Add("octopus_pink", new Color(1f, 0.42f, 0.729f));
		m_dt.Add("octopus_pink_1", new Color(1f, 0.58f, 0.804f));
		m_dt.Add("octopus_yellow", new Color(1f, 0.89f, 0.82f));
		m_dt.Add("octopus_red", new Color(1f, 0.227f, 0.459f));
		m_dt.Add("octopus_purple", new Color(0.149f, 0.09f, 0.22f));
		m_dt.Add("fish_green", new Color(0.157f, 0.859f, 0.753f));
		m_dt.Add("fish_yellow", new Color(0.996f, 0.863f, 0.255f));
		m_dt.Add("fish_yellow_1", new Color(1f, 1f, 0.929f));
		m_dt.Add("fish_black", new Color(0.145f, 0.114f, 0.11f));
		m_dt.Add("pianokey_yellow", new Color(1f, 0.969f, 0.871f));
		m_dt.Add("pianokey_black", new Color(0.122f, 0.122f, 0.122f));
		m_dt.Add("pianokey_red", new Color(1f, 0.502f, 0.518f));
		m_dt.Add("milk_red", new Color(1f, 0.451f, 0.541f));
		m_dt.Add("milk_green", new Color(0.973f, 1f, 0.906f));
		m_dt.Add("milk_green_1", new Color(0.306f, 0.922f, 0.549f));
		m_dt.Add("milk_blue", new Color(0.247f, 0.667f, 0.949f));
		m_dt.Add("milk_black", new Color(0.125f, 0.169f, 0.184f));
		m_dt.Add("lollipop_purple", new Color(0.835f, 0.537f, 1f));
		m_dt.Add("lollipop_yellow", new Color(1f, 0.996f, 0.898f));
		m_dt.Add("lollipop_pink", new Color(1f, 0.749f, 0.855f));
		m_dt.Add("lollipop_red", new Color(1f, 0.502f, 0.502f));
		m_dt.Add("lollipop_yellow_1", new Color(1f, 0.902f, 0.361f));
		m_dt.Add("lollipop_green", new Color(0.898f, 1f, 0.569f));
		m_dt.Add("washer_purple", new Color(0.631f, 0.549f, 1f));
		m_dt.Add("washer_red", new Color(1f, 0.412f, 0.337f));
		m_dt.Add("washer_yellow", new Color(1f, 0.973f, 0.404f));
		m_dt.Add("washer_yellow_1", new Color(1f, 0.988f, 0.804f));
		m_dt.Add("washer_green", new Color(0.451f, 0.886f, 0.373f));
		m_dt.Add("fridge_blue", new Color(0.678f, 0.961f, 1f));
		m_dt.Add("fridge_pink", new Color(1f, 0.502f, 0.671f));
		m_dt.Add("fridge_yellow", new Color(1f, 0.859f, 0.388f));
		m_dt.Add("cookies_orange", new Color(0.961f, 0.518f, 0.212f));
		m_dt.Add("cookies_yellow", new Color(1f, 0.953f, 0.788f));
		m_dt.Add("clown_purple", new Color(0.741f, 0.165f, 0.89f));
		m_dt.Add("clown_orange", new Color(0.949f, 0.447f, 0.118f));
		m_dt.Add("clown_green", new Color(0.62f, 0.855f, 0.259f));
		m_dt.Add("clown_pink", new Color(1f, 0.89f, 0.875f));
		m_dt.Add("clown_red", new Color(1f, 0.718f, 0.682f));
		m_dt.Add("clown_red_1", new Color(0.875f, 0.18f, 0.227f));
		m_dt.Add("clown_brown", new Color(0.149f, 0.031f, 0.016f));
		m_dt.Add("pot_green", new Color(0.165f, 0.902f, 0.588f));
		m_dt.Add("pot_yellow", new Color(1f, 0.992f, 0.933f));
		m_dt.Add("pot_yellow_1", new Color(1f, 0.776f, 0.176f));
		m_dt.Add("sailboat_orange", new Color(0.992f, 0.463f, 0.106f));
		m_dt.Add("sailboat_yellow", new Color(1f, 0.988f, 0.898f));
		m_dt.Add("sailboat_green", new Color(0.612f, 0.933f, 0.141f));
		m_dt.Add("sailboat_blue", new Color(0.161f, 0.902f, 1f));
		m_dt.Add("sailboat_yellow_1", new Color(1f, 0.875f, 0.161f));
		m_dt.Add("elephant_blue", new Color(0.443f, 0.824f, 1f));
		m_dt.Add("elephant_blue_1", new Color(0.859f, 0.961f, 1f));
		m_dt.Add("elephant_pink", new Color(1f, 0.639f, 0.761f));
		m_dt.Add("elephant_yellow", new Color(0.996f, 0.957f, 0.38f));
		m_dt.Add("elephant_black", new Color(0.008f, 0.075f, 0.188f));
		m_dt.Add("camera_pink", new Color(1f, 0.522f, 0.655f));
		m_dt.Add("camera_yellow", new Color(1f, 0.898f, 0.051f));
		m_dt.Add("camera_pink_1", new Color(1f, 0.78f, 0.831f));
		m_dt.Add("camera_red", new Color(0.882f, 0.161f, 0.157f));
		m_dt.Add("camera_brown", new Color(0.227f, 0.063f, 0.024f));
		m_dt.Add("monkey_brown", new Color(0.482f, 0.184f, 0.043f));
		m_dt.Add("monkey_yellow", new Color(1f, 0.894f, 0.745f));
		m_dt.Add("monkey_green", new Color(0.616f, 0.898f, 0.173f));
		m_dt.Add("monkey_pink", new Color(1f, 0.573f, 0.745f));
		m_dt.Add("monkey_blue", new Color(0.878f, 0.925f, 1f));
		m_dt.Add("monkey_red", new Color(0.816f, 0.09f, 0.09f));
		m_dt.Add("monkey_brown_1", new Color(0.282f, 0.102f, 0.027f));
		m_dt.Add("glasses_yellow", new Color(1f, 0.816f, 0.259f));
		m_dt.Add("glasses_blue", new Color(0.161f, 0.788f, 1f));
		m_dt.Add("popsicle_red", new Color(1f, 0.412f, 0.361f));
		m_dt.Add("popsicle_green", new Color(0.78f, 0.89f, 0.149f));
		m_dt.Add("popsicle_yellow", new Color(1f, 0.988f, 0.886f));
		m_dt.Add("popsicle_yellow_1", new Color(1f, 0.855f, 0.459f));
		m_dt.Add("owl_purple", new Color(0.824f, 0.42f, 0.98f));
		m_dt.Add("owl_pink", new Color(1f, 0.824f, 0.996f));
		m_dt.Add("owl_red", new Color(1f, 0.431f, 0.475f));
		m_dt.Add("owl_brown", new Color(0.231f, 0.133f, 0f));
		m_dt.Add("clock_orange", new Color(1f, 0.455f, 0.255f));
		m_dt.Add("clock_yellow", new Color(1f, 0.824f, 0.239f));
		m_dt.Add("clock_yellow_1", new Color(1f, 0.969f, 0.827f));
		m_dt.Add("clock_brown", new Color(0.455f, 0.239f, 0.039f));
		m_dt.Add("clock_green", new Color(0.773f, 0.949f, 0.286f));
		m_dt.Add("clock_brown_1", new Color(0.678f, 0.357f, 0.157f));
		m_dt.Add("magicwand_orange", new Color(1f, 0.522f, 0.463f));
		m_dt.Add("magicwand_green", new Color(0.216f, 0.906f, 0.455f));
		m_dt.Add("magicwand_yellow", new Color(1f, 0.906f, 0.271f));
		m_dt.Add("magicwand_blue", new Color(0.412f, 0.898f, 1f));
		m_dt.Add("magicwand_red", new Color(1f, 0.388f, 0.388f));
		m_dt.Add("magicwand_pink", new Color(1f, 0.549f, 0.741f));
		m_dt.Add("penguin_yellow", new Color(0.98f, 0.906f, 0.263f));
		m_dt.Add("penguin_pink", new Color(1f, 0.576f, 0.667f));
		m_dt.Add("penguin_red", new Color(0.937f, 0.251f, 0.251f));
		m_dt.Add("penguin_gray", new Color(0.953f, 0.953f, 0.953f));
		m_dt.Add("penguin_orange", new Color(1f, 0.682f, 0.173f));
		m_dt.Add("pineapple_yellow", new Color(1f, 0.827f, 0.141f));
		m_dt.Add("pineapple_green", new Color(0.118f, 0.741f, 0.184f));
		m_dt.Add("roadcone_orange", new Color(1f, 0.494f, 0.09f));
		m_dt.Add("roadcone_yellow", new Color(1f, 0.976f, 0.878f));
		m_dt.Add("chick_orange", new Color(0.949f, 0.447f, 0f));
		m_dt.Add("chick_yellow", new Color(1f, 0.827f, 0.094f));
		m_dt.Add("chick_yellow_1", new Color(1f, 0.949f, 0.875f));
		m_dt.Add("chick_black", new Color(0.224f, 0.016f, 0.016f));
		m_dt.Add("fireballoon_orange", new Color(1f, 0.388f, 0.098f));
		m_dt.Add("fireballoon_yellow", new Color(1f, 0.922f, 0.82f));
		m_dt.Add("fireballoon_green", new Color(0.698f, 0.808f, 0f));
		m_dt.Add("fireballoon_yellow_1", new Color(1f, 0.882f, 0.251f));
		m_dt.Add("fireballoon_brown", new Color(0.427f, 0.216f, 0.122f));
		m_dt.Add("car_red", new Color(1f, 0.31f, 0.455f));
		m_dt.Add("car_yellow", new Color(1f, 0.945f, 0.882f));
		m_dt.Add("car_yellow_1", new Color(1f, 0.855f, 0.271f));
		m_dt.Add("car_blue", new Color(0.58f, 0.769f, 1f));
		m_dt.Add("car_black", new Color(0.204f, 0.204f, 0.204f));
		m_dt.Add("love_green", new Color(0.239f, 0.894f, 0.537f));
		m_dt.Add("love_yellow", new Color(1f, 0.82f, 0.278f));
		m_dt.Add("love_orange", new Color(1f, 0.529f, 0.2f));
		m_dt.Add("love_purple", new Color(0.765f, 0.494f, 1f));
		m_dt.Add("love_yellow_1", new Color(1f, 0.961f, 0.89f));
		m_dt.Add("love_red", new Color(0.918f, 0.216f, 0.216f));
		m_dt.Add("love_blue", new Color(0.502f, 0.847f, 1f));
		m_dt.Add("frenchfries_yellow", new Color(1f, 0.827f, 0.31f));
		m_dt.Add("frenchfries_pink", new Color(1f, 0.435f, 0.639f));
		m_dt.Add("frenchfries_pink_1", new Color(1f, 0.839f, 0.898f));
		m_dt.Add("frenchfries_red", new Color(0.914f, 0.188f, 0.208f));
		m_dt.Add("frenchfries_black", new Color(0.125f, 0.122f, 0.098f));
		m_dt.Add("handle_pink", new Color(1f, 0.471f, 0.569f));
		m_dt.Add("handle_yellow", new Color(1f, 0.98f, 0.898f));
		m_dt.Add("handle_green", new Color(0.169f, 0.886f, 0.82f));
		m_dt.Add("handle_green_1", new Color(0.655f, 0.898f, 0.231f));
		m_dt.Add("handle_yellow_1", new Color(1f, 0.757f, 0.224f));
		m_dt.Add("handle_red", new Color(1f, 0.4f, 0.306f));
		m_dt.Add("handle_purple", new Color(0.424f, 0.306f, 0.4f));
		m_dt.Add("sunflower_orange", new Color(1f, 0.6f, 0.208f));
		m_dt.Add("sunflower_green", new Color(0.31f, 0.929f, 0.173f));
		m_dt.Add("sunflower_purple", new Color(0.596f, 0.541f, 1f));
		m_dt.Add("sunflower_yellow", new Color(1f, 0.988f, 0.376f));
		// The sunflower entries are the last ones added. A new lowercase key can go here or in any
		// other group, as long as the exact string is not already used, because Add would
		// otherwise throw during construction.
		m_dt.Add("sunflower_blue", new Color(0.102f, 0.718f, 1f));
		m_dt.Add("sunflower_pink", new Color(0.996f, 0.455f, 0.886f));
		m_dt.Add("sunflower_red", new Color(1f, 0.275f, 0.275f));
		m_dt.Add("sunflower_brown", new Color(0.243f, 0.145f, 0.051f));
	}

	/// <summary>
	/// Looks up a color by exact key. A key that differs only in case, has extra spaces or is
	/// misspelled will miss; for example, "petal_back" does not find Petal_Back. An empty string is
	/// a valid key and simply misses. Passing null makes ContainsKey throw ArgumentNullException
	/// instead of reaching the fallback.
	/// </summary>
	public Color GetColor(string strColor)
	{
		// This check is needed because the dictionary indexer throws KeyNotFoundException for an
		// absent key. With the check in place, a non-null missing key never throws.
		if(m_dt.ContainsKey(strColor))
		{
			// Color is a struct, so the caller receives a copy. Changing the returned value does
			// not change the entry stored in the table.
			return m_dt[strColor];
		}

		// Fallback for an unknown key: opaque black, since the three-argument constructor sets
		// alpha to 1. No stored entry has all three components at 0, so a result equal to (0, 0,
		// 0, 1) can be told apart from any real entry. For example, GetColor("Petal_Top") gives
		// it, while GetColor("Petal_Back") gives (1, 0.369, 0.718, 1).
		return new Color(0, 0, 0);
	}
}
