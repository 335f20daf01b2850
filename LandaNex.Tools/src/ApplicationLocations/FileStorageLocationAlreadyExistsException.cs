/*
 * Exception raised when a new database's file-storage folder is already present; it carries a
 * fixed message and takes no arguments.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class FileStorageLocationAlreadyExistsException : ApplicationException
    {
        public FileStorageLocationAlreadyExistsException()
            : base("Ошибка при создании базы данных. Соответствующее базе данных хранилище файлов уже существует.")
        {}
    }
}
