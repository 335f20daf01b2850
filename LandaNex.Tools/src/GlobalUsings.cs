// DatePeriod is the classification library's period type, as in TelnoVik.Formats.
global using DatePeriod = Kontur.FormsClassification.DatePeriod;
