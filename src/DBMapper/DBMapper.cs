namespace DBMapper { }
