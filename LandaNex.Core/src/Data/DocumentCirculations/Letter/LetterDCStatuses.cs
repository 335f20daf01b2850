/*
 * Defines the four UI status objects for letter circulations as shared static instances, plus two
 * groupings of them. Each grouping builds a new array on every read: Letters leaves out
 * NewsLetter, and NotSentService also leaves out Sended.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public static class LetterDCStatuses
    {
        [NotNull]
        public static IEnumerable<DCUIStatus> Letters
        {
            get { return new[] {Incoming, NotSended, Sended}; }
        }

        [NotNull]
        public static IEnumerable<DCUIStatus> NotSentService
        {
            get { return new[] { Incoming, NotSended }; }
        }

        [NotNull]
        public static readonly LetterDCUIStatus Incoming = new LetterDCUIStatus("Входящие");

        [NotNull]
        public static readonly LetterDCUIStatus NotSended = new LetterDCUIStatus("Неотправленные");

        [NotNull]
        public static readonly LetterDCUIStatus Sended = new LetterDCUIStatus("Отправленные");

        [NotNull]
        public static readonly LetterDCUIStatus NewsLetter = new LetterDCUIStatus("Рассылки");
    }
}
