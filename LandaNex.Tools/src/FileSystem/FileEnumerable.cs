/*
 * Lists the files, not the subdirectories, directly inside one directory, using the Win32
 * FindFirstFile and FindNextFile calls exposed by FSApi. Each item is a Core.File built from the
 * combined path. Every GetEnumerator call creates a fresh enumerator with its own native search
 * handle and records it, so disposing the enumerable disposes every enumerator it handed out. An
 * enumerator opens its handle on the first MoveNext and closes it when the search ends, on Reset,
 * on Dispose or in its finalizer. Subdirectories are skipped, not searched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
    public class FileEnumerable : IFileEnumerable
    {
        public FileEnumerable([NotNull] string path)
        {
            if(path == null)
                throw new ArgumentNullException("path");
            this.path = path;
        }

        #region IFileEnumerable Members

        public IEnumerator<IFile> GetEnumerator()
        {
            EnsureThisObjectIsNotDisposed();
            var fileEnumerator = new FileEnumerator(path);
            // Enumerators are kept for the lifetime of this object so that Dispose can reach their
            // handles.
            enumerators.Add(fileEnumerator);
            return fileEnumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The flag is set first so any later GetEnumerator throws. Errors from one enumerator's
        /// Dispose are swallowed so the remaining enumerators are still closed.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            foreach(var enumerator in enumerators)
                try
                {
                    enumerator.Dispose();
                }
                catch
                {
                }
        }

        #endregion

        private void EnsureThisObjectIsNotDisposed()
        {
            if(disposed)
                throw new ObjectDisposedException(GetType().FullName);
        }

        private readonly string path;
        private readonly List<FileEnumerator> enumerators = new List<FileEnumerator>();
        private bool disposed;

        /// <summary>
        /// Enumerator over one native search. The handle field doubles as state:
        /// INVALID_HANDLE_VALUE means no search is open.
        /// </summary>
        private class FileEnumerator : IEnumerator<IFile>
        {
            public FileEnumerator([NotNull] string path)
            {
                if(path == null)
                    throw new ArgumentNullException("path");
                this.path = path;
            }

            #region IEnumerator Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public bool MoveNext()
            {
                EnsureThisObjectIsNotDisposed();
                WIN32_FIND_DATA? findData;
                // With no open handle the search starts; otherwise it continues. Entries with the
                // directory attribute are skipped, including the "." and ".." entries.
                do
                    findData = handle == FSApi.INVALID_HANDLE_VALUE ? FindFirst() : FindNext(); // do not select directory
                while(findData.HasValue && (findData.Value.dwFileAttributes & FileAttribute.Directory) != 0);
                // When the search ends, Current becomes null and the enumeration reports the end.
                if(!findData.HasValue)
                {
                    currentFile = null;
                    return false;
                }
                currentFile = Path.Combine(path, findData.Value.cFileName);
                return true;
            }

            /// <summary>
            /// Closing the handle makes the next MoveNext start a new search from the first entry.
            /// </summary>
            public void Reset()
            {
                EnsureThisObjectIsNotDisposed();
                currentFile = null;
                CloseHandle();
            }

            /// <summary>
            /// Each access builds a new File object. Before the first MoveNext, or after the end,
            /// it returns null.
            /// </summary>
            public IFile Current
            {
                get
                {
                    if(currentFile == null)
                        return null;
                    return new TelnoVik.GARLENOR.Core.File(currentFile);
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion

            /// <summary>
            /// Both explicit disposal and the finalizer close the native search handle.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                disposed = true;
                CloseHandle();
            }

            private void EnsureThisObjectIsNotDisposed()
            {
                if(disposed)
                    throw new ObjectDisposedException(GetType().FullName);
            }

            private WIN32_FIND_DATA? FindNext()
            {
                var wfd = default(WIN32_FIND_DATA);
                if(!FSApi.FindNextFile(handle, ref wfd))
                {
                    // The error code is read straight away, before CloseHandle calls FindClose,
                    // which could overwrite the thread's last-error value.
                    var DosError = Marshal.GetLastWin32Error();
                    CloseHandle();
                    switch (DosError)
                    {
                        // Error 0 and ERROR_NO_MORE_FILES both mean the listing ended normally;
                        // only other codes go to FSApi.WinIOError with the path.
                        case 0:
                        {
                            break;
                        }
                        case FSApi.ERROR_NO_MORE_FILES:
                        {
                            break;
                        }
                        default:
                        {
                            FSApi.WinIOError(DosError, path);
                            break;
                        }
                    }
                    return null;
                }
                return wfd;
            }

            private void CloseHandle()
            {
                if(handle != FSApi.INVALID_HANDLE_VALUE)
                {
                    FSApi.FindClose(handle);
                    handle = FSApi.INVALID_HANDLE_VALUE;
                }
            }

            private WIN32_FIND_DATA? FindFirst()
            {
                var wfd = default(WIN32_FIND_DATA);
                // The "*" pattern matches every entry in the directory; the filtering in MoveNext
                // then drops the directories.
                handle = FSApi.FindFirstFile(Path.Combine(path, "*"), ref wfd);
                if(handle == FSApi.INVALID_HANDLE_VALUE)
                {
                    var errorode = Marshal.GetLastWin32Error();
                    // ERROR_FILE_NOT_FOUND is treated as an empty listing: no item, and no error.
                    if(errorode == FSApi.ERROR_FILE_NOT_FOUND)
                        return null;
                    FSApi.WinIOError(errorode, path);
                }
                return wfd;
            }

            ~FileEnumerator()
            {
                Dispose(false);
            }

            private readonly string path;
            private string currentFile;
            private bool disposed;
            private IntPtr handle = FSApi.INVALID_HANDLE_VALUE;
        }
    }
}
