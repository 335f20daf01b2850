/*
 * Signals an attempt to add a user whose login is already stored, with a fixed message saying so.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DuplicateUserException : Exception
    {
        public DuplicateUserException() : base("Пользователь с таким логином уже присутствует в базе")
        {
        }
    }
}
