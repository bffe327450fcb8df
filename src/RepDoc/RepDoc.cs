namespace RepDoc { }
