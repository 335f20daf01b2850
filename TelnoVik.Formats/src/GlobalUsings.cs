// DatePeriod is the classification library's period type throughout TelnoVik.Formats.
global using DatePeriod = Kontur.FormsClassification.DatePeriod;
