namespace DiagramCtrl { }
