namespace Sam3Service
{
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void CheckCompletedEventHandler(object sender, CheckCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void CheckList2CompletedEventHandler(object sender, CheckList2CompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void Check2CompletedEventHandler(object sender, Check2CompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void CheckListCompletedEventHandler(object sender, CheckListCompletedEventArgs e);
}
