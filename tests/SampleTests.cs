/*
 * Checks the sample scene, build index 7: Submit reports both dropdown values or asks for a
 * selection, and the two input fields filter typed characters.
 */
using Xunit;

public class SampleTests
{
    [Fact]
    public void SubmitShowsBothDropdownValuesOrAskForASelection()
    {
        var game = new Game(7).Do("click Submit");
        Assert.Equal("Result: text \"Error: Please make a selection\"", game.Line("Result"));
        game.Do("select Dropdown 1", "select PlaceholderDropdown 2", "click Submit");
        Assert.Equal("Result: text \"Selected values:\\n1 - 2\"", game.Line("Result"));
    }

    [Fact]
    public void DigitFieldTakesDigitsOnly()
    {
        var game = new Game(7).Do("type DigitInput 4a2-7");
        Assert.Equal("DigitInput: input \"427\"", game.Line("DigitInput"));
    }

    [Fact]
    public void PhoneFieldAddsItsSeparatorsAndRefusesLetters()
    {
        // The letter is refused and the field adds its own separators, so ten typed digits read as
        // (555) 123-4567.
        var game = new Game(7).Do("type PhoneInput 555x1234567");
        Assert.Equal("PhoneInput: input \"(555) 123-4567\"", game.Line("PhoneInput"));
    }
}
