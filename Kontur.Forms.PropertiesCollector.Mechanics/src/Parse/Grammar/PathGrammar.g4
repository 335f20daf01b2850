// Paths of the property-collector rules, e.g. "/@/Doc/Item[@code = '1' and %limit < Sum]/*/@value":
// "@" is the document root ("/" alone names the root too), "name/*" marks a repeated element,
// "[...]" its filter, "{...}" its collation; a path ends on an element, "@attribute", InnerText
// or Index.
grammar PathGrammar;

path : '/' token ('/'? endToken | path | EOF)? ;
token : multipleElement | element ;
star : '*' ;
multipleElement : element filter? collation? '/' star ;
root : '@' | ;
element : root | elName ;
attrName : SimpleChars ;
elName : SimpleChars ;
endToken : attribute | innerText | index ;
attribute : '@' attrName ;
innerText : 'InnerText' ;
index : 'Index' ;
simplePath : (elName | star) ('/' (elName | star))* ('/'? endToken)? | endToken ;
operand : var | simplePath | StringLiteral ;
var : '%' SimpleChars ;
filter : '[' orExpression? ']' ;
collation : '{' (endToken (',' endToken)*)? '}' ;
orExpression : andExpression ('or' andExpression)* ;
andExpression : bracket ('and' bracket)* ;
bracket : comparison | '(' orExpression ')' ;
comparison : operand Operation operand ;

Operation : '=' | '!=' | '>' | '>=' | '<' | '<=' ;
StringLiteral : '\'' ~'\''* '\'' ;
SimpleChars : [\-a-zA-Z0-9_.\u0400-\u04FF]+ ;
WS : [ \t\r\n]+ -> skip ;
