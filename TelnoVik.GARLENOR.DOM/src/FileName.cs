/*
 * Builds file names from the codes passed in. Each part's length is checked first, and the first
 * bad argument throws ArgumentNullException or ArgumentException. GetFileName produces the layout
 * with both codes and an eight-digit number. GetOldFileName produces a shorter layout without the
 * codes and with a six-digit number.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	public static class FileName
	{
		public static string GetFileName(string imnsCode, string mriCode, string инн, string кпп, int year, int number)
		{
			if(инн == null)
				throw new ArgumentNullException("инн");
			if(imnsCode == null)
				throw new ArgumentNullException("imnsCode");
			if(imnsCode.Length != 4)
				throw new ArgumentException("Длина кода получателя информации должна быть 4 знака (значение: '" + imnsCode + "')", "imnsCode");
			// An empty or "0" mriCode falls back to imnsCode, so it passes the length check
			// whenever imnsCode does.
			if (string.IsNullOrEmpty(mriCode) || mriCode == "0")
				mriCode = imnsCode;
			if(mriCode.Length != 4)
				throw new ArgumentException("Длина кода получателя информации должна быть 4 знака (значение: '" + mriCode + "')", "mriCode");
			if((инн.Length != 10) && (инн.Length != 12))
				throw new ArgumentException("Длина ИНН должна быть 10 или 12 знаков (значение: '" + инн + "')", "инн");
			if(кпп != null && кпп.Length != 9)
				throw new ArgumentException("Длина КПП должна быть 9 знаков (значение: '" + кпп + "')", "кпп");
			if((number >= 100000000) || (number <= 0))
				throw new ArgumentException(string.Format("Порядковый номер должен быть больше 0 и меньше 100 000 000 (значение: '{0}')", number), "number");

		    // Example: imnsCode "1234", an empty mriCode, инн "1234567890", a null кпп, year 2021
		    // and number 5 give "O1234567890_12341234_21_00000005.txt".
		    return string.Format("{0}{1}_{2}{3}{4}_{5:00}_{6:00000000}.txt", 'O', инн, Кпп(кпп), mriCode, imnsCode, year % 100, number);
		}
		public static string GetOldFileName(string инн, string кпп, int year, int number)
		{
			if(инн == null)
				throw new ArgumentNullException("инн");
			if((инн.Length != 10) && (инн.Length != 12))
				throw new ArgumentException("Длина ИНН должна быть 10 или 12 знаков (значение: '" + инн + "')", "инн");
			if(кпп != null && кпп.Length != 9)
				throw new ArgumentException("Длина КПП должна быть 9 знаков (значение: '" + кпп + "')", "кпп");
			if((number >= 1000000) || (number <= 0)) 
				throw new ArgumentException(string.Format("Порядковый номер должен быть больше 0 и меньше 1 000 000 (значение: '{0}')", number), "number");
			return string.Format("{0}{1}_{2}{3:00}_{4:000000}.txt", 'O', инн, Кпп(кпп), year % 100, number);
		}

        static string Кпп(string кпп)
		{
			// A null кпп leaves out the whole part, including its underscore separator.
			return кпп != null ? кпп + "_" : "";
		}
	}
}
