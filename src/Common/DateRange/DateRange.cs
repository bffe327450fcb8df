namespace Common.DateRange { }
