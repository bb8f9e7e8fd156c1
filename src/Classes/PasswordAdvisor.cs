using System.Linq;

namespace FashionApp.Classes
{
    /// <summary>Rates a password: one level for having any text, one each for 8 and 12 characters, digits, mixed case and other signs.</summary>
    public static class PasswordAdvisor
    {
        public static PasswordScore CheckStrength(string password)
        {
            if (string.IsNullOrEmpty(password))
                return PasswordScore.Blank;
            if (password.Length < 4)
                return PasswordScore.VeryWeak;

            int score = 1;
            if (password.Length >= 8)
                score++;
            if (password.Length >= 12)
                score++;
            if (password.Any(char.IsDigit))
                score++;
            if (password.Any(char.IsLower) && password.Any(char.IsUpper))
                score++;
            if (password.Any(c => !char.IsLetterOrDigit(c)))
                score++;
            return (PasswordScore)System.Math.Min(score, (int)PasswordScore.VeryStrong);
        }
    }
}
