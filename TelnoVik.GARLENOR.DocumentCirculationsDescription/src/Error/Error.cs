/*
 * Carries a single error description fixed at construction; the private empty constructor is
 * reachable only by reflection.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Error
{
    public class Error
    {
        public Error(string description)
        {
            this.description = description;
        }

        public string Description { get { return description; } }

        private Error()
        {
        }

        private string description;
    }
}
